/*
 * Shows a remove-ads purchase button with a fetched price and hides it once
 * DataManager.HasBoughtAnything is set. OnEnable subscribes to the purchase controller's callbacks
 * and requests the price, and OnDisable removes the same handlers. A click starts the purchase and
 * shows ExitButton; a purchase or billing-error callback raises a flag, and the next Update hides
 * ExitButton. Update also polls HasBoughtAnything each frame, so a purchase recorded elsewhere
 * hides the button too.
 */
using jalnemex.core.commerce;
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsButtonBehaviour : MonoBehaviour
{
    /// <summary>
    /// Product this button buys; callbacks for other ids set no price and no purchase flag.
    /// </summary>
    private const string RemoveAdsProductId = "co.dalvonor.fearless.prod01";

    private Image image;
    private Button button;
    private GameObject innerText;
    private GameObject iconImage;
    public GameObject ExitButton;

    private Text _priceText;
    /// <summary>
    /// Set by purchase callbacks and cleared by the next Update.
    /// </summary>
    private bool changeState;
    /// <summary>
    /// Mirrors the last value passed to SetActive.
    /// </summary>
    public bool active;
    private void Awake()
    {
        image = this.GetComponent<Image>();
        button = this.GetComponent<Button>();
        // Requires children named "Text", "PriceText" and "IconImage"; a missing one throws here.
        innerText = transform.Find("Text").gameObject;
        _priceText = transform.Find("PriceText").GetComponent<Text>();
        iconImage = transform.Find("IconImage").gameObject;

        // Placeholder until the details callback for this product arrives.
        _priceText.text = "Loading";

        button.onClick.AddListener(OnClick);
    }

    private void HandleProductDetailsFetched(string productId ,IProductDetails details)
    {
        if (productId == RemoveAdsProductId)
        {
            _priceText.text = details.PriceText;
        }
        Utils.LogError("HandleProductDetailsFetched :: " + productId);
    }

    private void HandleProductError(int obj)
    {
        Utils.LogError("REMOVE ADS :: HandleProductError :: code ="+ obj);
        changeState = true;
    }

    private void HandleProductPurchased(string productId, ITransactionDetails details)
    {
        // The flag is set only for a valid transaction of this product, but ExitButton is hidden
        // after any purchase callback.
        if (details.IsTrasactionValid)
        {
            if (productId == RemoveAdsProductId)
            {
                DataManager.HasBoughtAnything = true;
            }
        }
        changeState = true;
    }

    /// <summary>
    /// Disables components instead of the GameObject, so Update keeps running and can show the
    /// button again.
    /// </summary>
    void SetActive(bool value)
    {
        image.enabled = value;
        button.enabled = value;
        innerText.SetActive(value);
        iconImage.SetActive(value);
        _priceText.gameObject.SetActive(value);
        active = value;
    }
    void OnEnable()
    {
        ExitButton.SetActive(false);
        Startup.InAppPurchaseController.Callbacks.OnProductPurchased += HandleProductPurchased;
        Startup.InAppPurchaseController.Callbacks.OnBillingError += HandleProductError;
        Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched += HandleProductDetailsFetched;
        // The price is requested before the visibility check, so it arrives even while the button
        // is hidden.
        Startup.InAppPurchaseController.GetProductDetails(RemoveAdsProductId);

        if (DataManager.HasBoughtAnything)
        {
            SetActive(false);
            return;
        }
        SetActive(true);
    }
    private void Update()
    {
        if(changeState)
        {
            changeState = false;
            ExitButton.SetActive(false);
        }

        // image.enabled serves as the current visible state, so SetActive runs only when it
        // disagrees with the flag.
        if (DataManager.HasBoughtAnything == true && image.enabled == true)
        {
            SetActive(false);
        }
        if (DataManager.HasBoughtAnything == false && image.enabled == false)
        {
            SetActive(true);
        }
    }
    private void OnClick()
    {
        Startup.InAppPurchaseController.PurchaseConsumable(RemoveAdsProductId);
        // ExitButton stays visible while the purchase is pending, until a purchase or error
        // callback hides it.
        ExitButton.SetActive(true);
    }

    void OnDisable()
    {
       // Removes the handlers added in OnEnable, so they are not called while disabled and are not
       // added twice on the next enable.
       Startup.InAppPurchaseController.Callbacks.OnProductPurchased -= HandleProductPurchased;
       Startup.InAppPurchaseController.Callbacks.OnBillingError -= HandleProductError;
       Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched -= HandleProductDetailsFetched;
    }
}
