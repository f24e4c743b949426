/*
 * Shows an interstitial at a named location and calls the callback when the game can go on. The
 * callback runs at once when no-ads is owned or the ad fails to show. Otherwise it runs when the
 * SDK reports that this location's ad has closed.
 */
using System;
using TabTale.Plugins.PSDK;

public class PsdkInterstitialService : InterstitialService
{
    public override void ShowInterstitial(string location, InterstitialCallback callback)
    {
        if (IapService.Instance.IsPurchased(IapItem.NoAds))
        {
            callback();
            return;
        }

        PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
        Action<string, long> onClosed = null;
        // Close events for other locations are ignored. The handler removes itself, so a later ad
        // at the same location does not call this callback again.
        onClosed = (closedLocation, attributes) =>
        {
            if (closedLocation != location)
            {
                return;
            }

            events.onClosedEvent -= onClosed;
            callback();
        };

        IPsdkLocationManagerService locationManagerService = PSDKMgr.Instance.GetLocationManagerService();
        locationManagerService.ReportLocation(location);
        // Subscribed before Show in case the SDK closes the ad before Show returns.
        events.onClosedEvent += onClosed;
        if (!locationManagerService.Show(location))
        {
            events.onClosedEvent -= onClosed;
            callback();
        }
    }
}
