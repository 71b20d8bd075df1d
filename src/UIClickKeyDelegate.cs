using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises Clicked with key when this object's Button is clicked.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIClickKeyDelegate : MonoBehaviour
{
    public string key;
    public Action<string> Clicked;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (Clicked != null)
        {
            Clicked(key);
        }
    }
}
