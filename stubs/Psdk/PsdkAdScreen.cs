// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The one ad that may be on screen, shared by interstitial locations and rewarded videos. An
    /// ad stays on screen until the host closes it through PsdkStandIn.CloseAd.
    /// </summary>
    internal class PsdkAdScreen
    {
        private string mAdOnScreen;

        public string AdOnScreen
        {
            get { return mAdOnScreen; }
        }

        public bool Show(string location)
        {
            if (mAdOnScreen != null)
            {
                PrintShowRefused(location, mAdOnScreen + " is on screen");
                return false;
            }

            Console.WriteLine("[PSDK] Show " + location);
            // Recorded before the events so their handlers already see the ad on screen.
            mAdOnScreen = location;
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.NotifyPauseGameMusic(true);
            events.NotifyShown(location, 0);
            return true;
        }

        public bool Close()
        {
            if (mAdOnScreen == null)
            {
                Console.WriteLine("[PSDK] Close refused, no ad on screen");
                return false;
            }

            string location = mAdOnScreen;
            // Cleared before the events so their handlers may show the next ad.
            mAdOnScreen = null;
            Console.WriteLine("[PSDK] Close " + location);
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.NotifyClosed(location, 0);
            events.NotifyPauseGameMusic(false);
            if (location == PsdkRewardedAds.LOCATION)
            {
                events.NotifyRewardedAdClosed(true);
            }

            return true;
        }

        public static void PrintShowRefused(string location, string reason)
        {
            Console.WriteLine("[PSDK] Show " + location + " refused, " + reason);
        }
    }
}
