using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises buttonDelegate when this object's Button is clicked.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIButtonSimpleDelegate : MonoBehaviour
{
    public Action buttonDelegate;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (buttonDelegate != null)
        {
            buttonDelegate();
        }
    }
}
