using System;
using jalnemex.core.commerce;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One offer of the promo popup. It shows the store's price; its buy button reports the offer's
/// remote id, or reports an error while the store has given no details of the offer.
/// </summary>
public class PromoSubBehaviour : MonoBehaviour
{
    private const string StorePrefix = "co.dalvonor.fearless.";

    [SerializeField]
    private Button _buyButton;

    [SerializeField]
    private Text _priceText;

    private PromoRecord _record;
    private bool _hasDetails;
    private Action<string> _success;
    private Action<string> _error;

    private void Awake()
    {
        _buyButton.onClick.AddListener(BuyPress);
    }

    public void SetUp(PromoRecord record)
    {
        _record = record;
        Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched += HandleProductDetailsFetched;
        Startup.InAppPurchaseController.GetProductDetails(StorePrefix + record.RemoteId);
    }

    public void SetCallbacks(Action<string> success, Action<string> error)
    {
        _success = success;
        _error = error;
    }

    private void HandleProductDetailsFetched(string productId, IProductDetails details)
    {
        if (productId != StorePrefix + _record.RemoteId)
            return;
        _hasDetails = true;
        _priceText.text = details.PriceText;
    }

    private void BuyPress()
    {
        if (_hasDetails)
            _success(_record.RemoteId);
        else
            _error(_record.RemoteId);
    }

    private void OnDestroy()
    {
        Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched -= HandleProductDetailsFetched;
    }
}
