/// <summary>
/// Purchases paid with the player's coins.
/// </summary>
public static class PurchaseManager
{
    /// <summary>
    /// Pays the price from DataManager.Coins; with too few coins nothing changes and false comes
    /// back.
    /// </summary>
    public static bool CoinPurchase(int price)
    {
        if (DataManager.Coins < price)
        {
            return false;
        }
        DataManager.Coins -= price;
        return true;
    }
}
