using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises indexDelegate with index when this object's Button is clicked.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIClickIndexDelegate : MonoBehaviour
{
    public int index;
    public Action<int> indexDelegate;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (indexDelegate != null)
        {
            indexDelegate(index);
        }
    }
}
