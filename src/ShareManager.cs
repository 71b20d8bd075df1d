using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Shares the game on Facebook or Twitter; the free-coin shares credit their coins once the share
/// went through.
/// </summary>
public static class ShareManager
{
    private const int FreeCoins = 7500;
    private const string GameLink = "https://www.facebook.com/BikeGamePage";

    public static void ShareToFacebook(FBShareType type)
    {
        FB.ShareLink(GameLink, Lang.Get("UI:Share:" + type), null);
    }

    public static void ShareToTwitter()
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(Lang.Get("UI:Share:Regular"))
            + "&url=" + Uri.EscapeDataString(GameLink));
    }

    public static void ShareToFacebookForFreeCoins()
    {
        FB.ShareLink(GameLink, Lang.Get("UI:Share:Regular"), delegate(bool shared)
        {
            if (shared)
                DataManager.Coins += FreeCoins;
        });
    }

    public static void ShareToTwitterForFreeCoins()
    {
        ShareToTwitter();
        DataManager.Coins += FreeCoins;
    }
}
