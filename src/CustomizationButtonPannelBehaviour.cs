/*
 * Routes buy and set button clicks to caller-supplied callbacks, and shows one button or the other
 * by price. Subscribe overwrites both callbacks, Unsubscribe clears them, and a press with no
 * callback does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationButtonPannelBehaviour : MonoBehaviour 
{
    [SerializeField]
    private Button _buyButton;
    [SerializeField]
    private Button _setButton;
    [SerializeField]
    private Text _priceTxt;
    
    private event Action _setButtonAction;
    private event Action _buyButtonAction;

    private void Awake()
    {
        _buyButton.onClick.AddListener(PressedBuy);
        _setButton.onClick.AddListener(PressedSet);
    }

    public void Subscribe(Action set, Action buy)
    {
        _setButtonAction = set;
        _buyButtonAction = buy;
    }

    public void Unsubscribe()
    {
        _setButtonAction = null;
        _buyButtonAction = null;
    }
    
    public void SetButton(int price = 0)
    {
        // Price 0 goes with the set button's parent and a positive price with the buy button's
        // parent, so a negative price matches neither.
        _setButton.transform.parent.gameObject.Active(price == 0);
        _buyButton.transform.parent.gameObject.Active(price > 0);
        _priceTxt.text = price.ToString();
    }

    private void PressedBuy()
    {
        _buyButtonAction?.Invoke();
    }
    
    private void PressedSet()
    {
        _setButtonAction?.Invoke();
    }
}
