/*
 * Builds the promo popup and handles the store purchases started from it. SetTopPromo and OnEnable
 * rebuild the child promo views, with the chosen promo first. A child button starts a purchase
 * through SuccessCallbackOnButton. The store callbacks only record the result in currentRecord and
 * raise changeState. Update consumes that flag, applies the purchase through Buy and closes the
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.commerce;
using UnityEngine;

public class PromoBehaviour : MonoBehaviour
{
    public Transform Container;

    private List<PromoRecord> _promos;
    /// <summary>
    /// TryParse leaves this at 0 for a non-numeric id, so the first available promo leads.
    /// </summary>
    private int _promoID;
    private bool _isFromPopup;
    /// <summary>
    /// Raised by the store callbacks and cleared by the next Update, which does the actual work.
    /// </summary>
    private bool changeState = false;

    public GameObject ExitButton;

    /// <summary>
    /// Set to the bought record on a valid transaction, and to null on a billing error or an
    /// invalid transaction.
    /// </summary>
    private PromoRecord currentRecord;

    /// <summary>
    /// Maps a full store product id to the coins it grants. An entry of 0 grants none, and unlisted
    /// products grant no coins.
    /// </summary>
    public Dictionary<string, int> productToAmountDict = new Dictionary<string, int>()
    { 
        {"co.dalvonor.fearless.offer01",25000},
        {"co.dalvonor.fearless.offer02",0},
        {"co.dalvonor.fearless.offer03",150000},
        {"co.dalvonor.fearless.offer04",150000},
        {"co.dalvonor.fearless.offer05",50000},
        {"co.dalvonor.fearless.offer06",200000}
    };

    public void SetTopPromo(string promoID)
    {
        Int32.TryParse(promoID, out _promoID);
        SetUpScreen();
    }

    public void HandleProductFetched(string productId, IProductDetails details)
    {
        Utils.LogError("HandleProductDetailsFetched :: " + productId, false);
    }

    public void HandleBillingError(int id)
    {
        Utils.LogError("HandleBillingError :: " + id, false);
        currentRecord = null;
        changeState = true;
    }

    /// <summary>
    /// Strips the store prefix to map the product to its promo record. Coins are added at once, but
    /// the unlocks wait for Update.
    /// </summary>
    public void HandleProductPurchased(string productId, ITransactionDetails details)
    {
        string id = productId.Replace("co.dalvonor.fearless.", string.Empty);
        PromoRecord record = PromoRecord.FromRemoteId(id);
        if (details.IsTrasactionValid)
        {
            if (productToAmountDict.ContainsKey(productId))
            {
                DataManager.Coins += productToAmountDict[productId];
            }
            Utils.LogError("HandleProductPurchased :: " + productId, false);
            currentRecord = record;
        }
        else
        {
            currentRecord = null;
        }

        changeState = true;
    }

    /// <summary>
    /// A starter sale unlocks only bike ID 4. Either all-characters sale unlocks every bike and
    /// also marks all three overlapping sales as used. Every path marks the bought record itself as
    /// used.
    /// </summary>
    public void Buy(PromoRecord self)
    {
        if (self == PromoRecord.SaleStarter)
        {
            var gretel = BikeData.Instance.GetBikeByID(4);
            if (gretel != null)
            {
                gretel.SetLock(false);
            }
        }
        else if (self == PromoRecord.SaleAllChars || self == PromoRecord.SaleAllCharNCoins)
        {
            BikeRecord[] all = BikeData.Instance.GetAllBikeArray();
            foreach (var chr in all)
            {
                if (chr != null)
                {
                    chr.SetLock(false);
                }
            }
            DisablePlayerPref(PromoRecord.SaleAllChars);
            DisablePlayerPref(PromoRecord.SaleAllCharNCoins);
            DisablePlayerPref(PromoRecord.SaleStarter);
        }
        DisablePlayerPref(self);
        DataManager.HasBoughtAnything = true;
        BackupData.Instance.ForceBackup = true;
    }

    private void DisablePlayerPref(PromoRecord self)
    {
        // Stores 1 under the record's PlayerPrefs key.
        PlayerPrefs.SetInt(self.PlayerPrefsId, 1);
    }

    private void SetUpScreen()
    {
        // Clears views from an earlier build so repeated calls, such as OnEnable followed by
        // SetTopPromo, do not stack duplicates.
        foreach (PromoSubBehaviour subSc in GetComponentsInChildren<PromoSubBehaviour>())
        {
            Destroy(subSc.gameObject);
        }

        _promos = GetOrderedPromos(_promoID);
        // With nothing to show, the popup closes itself instead of staying open empty.
        if (_promos.Count == 0)
        {
            UIManager.ToggleScreen(GameScreenType.PopupPromo, false);
            return;
        }

        foreach (var promo in _promos)
        {
            GameObject promoRef = Resources.Load(promo.PrefabLocation) as GameObject;
            if (promoRef == null)
            {
                // A missing prefab is logged and skipped, so the other promos still appear.
                Utils.LogError("Wrong promo location " + promo.PrefabLocation, false);
                continue;
            }
            var promoGameObject = Instantiate(promoRef);
            if (promoGameObject == null)
            {
                Utils.LogError("Wrong promo location " + promo.PrefabLocation, false);
                continue;
            }
            promoGameObject.name = promo.PrefabName;
            promoGameObject.layer = LayerMask.NameToLayer("UI");
            // SetParent keeps the world transform, so local scale and position are reset
            // afterwards to sit at the container's origin.
            promoGameObject.transform.SetParent(Container);
            promoGameObject.transform.localScale = Vector3.one;
            promoGameObject.transform.localPosition = Vector3.zero;

            var promoScript = promoGameObject.GetComponent<PromoSubBehaviour>();
            if (promoScript != null)
            {
                promoScript.SetUp(promo);
                promoScript.SetCallbacks(SuccessCallbackOnButton, ErrorCallbackOnButton);
            }
            Utils.Active(promoGameObject, true);
        }
    }

    private List<PromoRecord> GetOrderedPromos(int topPromo)
    {
        var count = PromoRecord.AvailablePromoCount;
        var all = PromoRecord.Values;
        var availablePromos = all.Where(PromoRecordExtensions.ShouldShow).ToList();
        if (count == 0) return availablePromos;
        // With count 3 and topPromo 4, index 1 leads and the rest keep their original order.
        var first = availablePromos[topPromo % count];
        var others = availablePromos.Where(p => p != first);

        var result = new List<PromoRecord>(count)
        {
            first
        };
        result.AddRange(others);

        return result;
    }

    void Update()
    {
        if (changeState)
        {
            changeState = false;
            // Hidden on every result. On an error or an invalid transaction the popup stays open.
            ExitButton.SetActive(false);
            if (currentRecord != null)
            {
                Buy(currentRecord);
                UIManager.ToggleScreen(GameScreenType.PopupPromo);
            }
        }
    }

    void OnEnable()
    {
        // Subscribed only while enabled. OnDisable removes the same handlers so they are never
        // added twice.
        Startup.InAppPurchaseController.Callbacks.OnProductPurchased += HandleProductPurchased;
        Startup.InAppPurchaseController.Callbacks.OnBillingError += HandleBillingError;
        Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched += HandleProductFetched;
        SetUpScreen();
        ExitButton.SetActive(false);
    }

    void OnDisable()
    {
        Startup.InAppPurchaseController.Callbacks.OnProductPurchased -= HandleProductPurchased;
        Startup.InAppPurchaseController.Callbacks.OnBillingError -= HandleBillingError;
        Startup.InAppPurchaseController.Callbacks.OnProductDetailsFetched -= HandleProductFetched;
    }

    private void SuccessCallbackOnButton(string value)
    {
        // The button passes only the suffix, so it is rejoined with the store prefix to form the
        // product id.
        Startup.InAppPurchaseController.PurchaseConsumable("co.dalvonor.fearless." + value);
        // Stays visible while the purchase is pending, until Update hides it.
        ExitButton.SetActive(true);
    }

    private void ErrorCallbackOnButton(string value)
    {
        // The message is set before the generic error popup opens so that the popup can show it.
        PopupGenericErrorBehaviour.ErrorMessage = "Error connecting to store";
        Utils.LogError("Error with buying item == " + value, false);
        UIManager.ToggleScreen(GameScreenType.PopupGenericError);
    }
}
