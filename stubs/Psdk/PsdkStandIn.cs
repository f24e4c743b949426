// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Controls for the host and tests, standing in for what the user, the ad networks and the
    /// stores do. The game never calls these.
    /// </summary>
    public static class PsdkStandIn
    {
        public static bool IsAdShowing
        {
            get { return PSDKMgr.Instance.AdScreen.AdOnScreen != null; }
        }

        /// <summary>
        /// The location of the ad on screen, or null when none is shown.
        /// </summary>
        public static string AdOnScreen
        {
            get { return PSDKMgr.Instance.AdScreen.AdOnScreen; }
        }

        public static bool IsBannerShown
        {
            get { return PSDKMgr.Instance.GetBannersService().IsShown; }
        }

        /// <summary>
        /// Returns false when no ad is on screen.
        /// </summary>
        public static bool CloseAd()
        {
            return PSDKMgr.Instance.AdScreen.Close();
        }

        public static void SetRvAvailable(bool isAvailable)
        {
            PSDKMgr.Instance.GetRewardedAdsService().SetAvailable(isAvailable);
        }

        /// <summary>
        /// Answers the pending engagement request with {"parameters": parameters}, or with an empty
        /// response when parameters is null. Does nothing when no request is pending.
        /// </summary>
        public static void AnswerEngagement(Dictionary<string, object> parameters)
        {
            PSDKMgr.Instance.GetAnalyticsService().AnswerEngagement(parameters);
        }

        /// <summary>
        /// As when the app comes back from the background.
        /// </summary>
        public static void Resume()
        {
            Console.WriteLine("[PSDK] Resume");
            PsdkSingleton<PsdkEventSystem>.Instance.NotifyResume(AppLifeCycleResumeState.ResumeWithNoRestart);
        }

        /// <summary>
        /// For tests only: the item becomes owned, and a later restore brings it back.
        /// </summary>
        public static void MarkItemOwned(string itemId)
        {
            PSDKMgr.Instance.GetBilling().MarkItemOwned(itemId);
        }
    }
}
