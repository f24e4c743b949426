// Part of the publisher SDK stand-in: controls for the host and tests, in place of the user, the ad networks and the stores.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK;

public static class PsdkStandIn
{
    // The location of the ad on screen, or null.
    public static string AdOnScreen => PSDKMgr.Instance.AdScreen.AdOnScreen;

    public static bool CloseAd(bool hasWatchedToEnd = true) => PSDKMgr.Instance.AdScreen.Close(hasWatchedToEnd);

    public static void SetRvAvailable(bool isAvailable) => PSDKMgr.Instance.GetRewardedAdsService().mIsAvailable = isAvailable;

    // With {"parameters": parameters}, or an empty response for null; nothing when no request is pending.
    public static void AnswerEngagement(Dictionary<string, object> parameters) => PSDKMgr.Instance.GetAnalyticsService().AnswerEngagement(parameters);

    // As when the app comes back from the background.
    public static void Resume()
    {
        Console.WriteLine("[PSDK] Resume");
        PsdkSingleton<PsdkEventSystem>.Instance.NotifyResume(AppLifeCycleResumeState.ResumeWithNoRestart);
    }

    // For tests: the item becomes owned, and a later restore brings it back.
    public static void MarkItemOwned(string itemId)
    {
        List<string> owned = PSDKMgr.Instance.GetBilling().mOwnedItemIds;
        if (!owned.Contains(itemId))
        {
            owned.Add(itemId);
        }
    }
}
