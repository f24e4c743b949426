/*
 * Reports whether the SDK has a rewarded ad ready and shows one. When the SDK reports the ad
 * closed, onComplete gets whether it was watched to the end. If the ad could not be shown,
 * onComplete gets false at once.
 */
using System;
using TabTale.Plugins.PSDK;

public class PsdkRvService : RvService
{
    public override bool IsRvAvailable()
    {
        return PSDKMgr.Instance.GetRewardedAdsService().IsAdReady();
    }

    public override void ShowRv(Action<bool> onComplete)
    {
        PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
        Action<bool> onClosed = null;
        // The handler unsubscribes itself first, so each ShowRv call gets a single close report.
        onClosed = (hasWatchedToEnd) =>
        {
            events.onRewardedAdClosedEvent -= onClosed;
            onComplete(hasWatchedToEnd);
        };

        // Subscribed before ShowAd in case the SDK closes the video before ShowAd returns.
        events.onRewardedAdClosedEvent += onClosed;
        if (!PSDKMgr.Instance.GetRewardedAdsService().ShowAd())
        {
            events.onRewardedAdClosedEvent -= onClosed;
            onComplete(false);
        }
    }
}
