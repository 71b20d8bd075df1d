// Stand-in for the rewarded-video ad network: every ad is watched to the end at once.
using System;

namespace Services
{
    public static class RewardedAds
    {
        /// <summary>Shows a rewarded ad and reports whether it was watched to the end.</summary>
        public static void Show(Action<bool> closed)
        {
            closed(true);
        }

        /// <summary>The network's test screen: there is none, so it is only logged.</summary>
        public static void ShowTestScreen()
        {
            UnityEngine.Debug.Log("Rewarded ads: test screen");
        }
    }
}
