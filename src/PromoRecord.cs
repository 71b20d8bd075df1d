using System.Linq;

/// <summary>
/// The store offers of the promo popup. RemoteId is the store's product id without its prefix.
/// </summary>
public class PromoRecord
{
    public static readonly PromoRecord SaleStarter = new PromoRecord("offer01", "SaleStarter");
    public static readonly PromoRecord SaleAllChars = new PromoRecord("offer02", "SaleAllChars");
    public static readonly PromoRecord SaleAllCharNCoins = new PromoRecord("offer03", "SaleAllCharNCoins");
    public static readonly PromoRecord SaleCoinsMedium = new PromoRecord("offer04", "SaleCoinsMedium");
    public static readonly PromoRecord SaleCoinsSmall = new PromoRecord("offer05", "SaleCoinsSmall");
    public static readonly PromoRecord SaleCoinsLarge = new PromoRecord("offer06", "SaleCoinsLarge");

    public static readonly PromoRecord[] Values =
    {
        SaleStarter, SaleAllChars, SaleAllCharNCoins, SaleCoinsMedium, SaleCoinsSmall, SaleCoinsLarge
    };

    public readonly string RemoteId;
    public readonly string PrefabName;

    private PromoRecord(string remoteId, string prefabName)
    {
        RemoteId = remoteId;
        PrefabName = prefabName;
    }

    /// <summary>
    /// How many offers are not bought yet.
    /// </summary>
    public static int AvailablePromoCount => Values.Count(PromoRecordExtensions.ShouldShow);

    public string PlayerPrefsId => "Promo_" + RemoteId;

    public string PrefabLocation => "Promos/" + PrefabName;

    /// <summary>
    /// Null for an id that is no offer.
    /// </summary>
    public static PromoRecord FromRemoteId(string remoteId)
    {
        return Values.FirstOrDefault(p => p.RemoteId == remoteId);
    }
}
