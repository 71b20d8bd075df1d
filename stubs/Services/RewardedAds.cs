// Stand-in for the rewarded-video ad network: every ad is watched to the end at once.
using System;

namespace Services
{
    public static class RewardedAds
    {
        /// <summary>Set once the network's test screen was opened.</summary>
        public static bool TestScreenShown;

        /// <summary>Shows a rewarded ad and reports whether it was watched to the end.</summary>
        public static void Show(Action<bool> closed)
        {
            closed(true);
        }

        public static void ShowTestScreen()
        {
            TestScreenShown = true;
        }
    }
}
