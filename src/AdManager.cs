using System;
using Services;

/// <summary>
/// Rewarded videos through the ad network: a watched ad credits its reward before the caller hears
/// of it.
/// </summary>
public static class AdManager
{
    public enum IncentiveType
    {
        Coin
    }

    public static void ShowRewarded(IncentiveType type, int amount, Action<bool> callback)
    {
        RewardedAds.Show(delegate(bool watched)
        {
            if (watched && type == IncentiveType.Coin)
                DataManager.Coins += amount;
            if (callback != null)
                callback(watched);
        });
    }

    public static void ShowAdTestScreen()
    {
        RewardedAds.ShowTestScreen();
    }
}
