// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// A rewarded video is an ad on screen under LOCATION. Closing it counts as watched to the end.
    /// </summary>
    public class PsdkRewardedAds
    {
        internal const string LOCATION = "rewardedVideo";

        private readonly PsdkAdScreen mAdScreen;
        private bool mIsAvailable = true;

        internal PsdkRewardedAds(PsdkAdScreen adScreen)
        {
            mAdScreen = adScreen;
        }

        public bool IsAdReady()
        {
            return mIsAvailable;
        }

        public bool ShowAd()
        {
            if (!mIsAvailable)
            {
                PsdkAdScreen.PrintShowRefused(LOCATION, "not available");
                return false;
            }

            return mAdScreen.Show(LOCATION);
        }

        internal void SetAvailable(bool isAvailable)
        {
            mIsAvailable = isAvailable;
        }
    }
}
