// Part of the publisher SDK stand-in: interstitial locations, rewarded videos and banners.
using System;

namespace TabTale.Plugins.PSDK;

// The one ad that may be on screen, until the host closes it through PsdkStandIn.CloseAd.
internal class PsdkAdScreen
{
    public string AdOnScreen { get; private set; }

    public bool Show(string location)
    {
        if (AdOnScreen != null)
        {
            PrintShowRefused(location, AdOnScreen + " is on screen");
            return false;
        }

        Console.WriteLine("[PSDK] Show " + location);
        // Set before the events, so that their handlers see the ad on screen.
        AdOnScreen = location;
        PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
        events.NotifyPauseGameMusic(true);
        events.NotifyShown(location);
        return true;
    }

    // A rewarded video closed before its end is not watched.
    public bool Close(bool hasWatchedToEnd)
    {
        string location = AdOnScreen;
        if (location == null)
        {
            Console.WriteLine("[PSDK] Close refused, no ad on screen");
            return false;
        }

        // Cleared before the events, so that their handlers may show the next ad.
        AdOnScreen = null;
        Console.WriteLine("[PSDK] Close " + location + (hasWatchedToEnd ? string.Empty : " early"));
        PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
        events.NotifyClosed(location);
        events.NotifyPauseGameMusic(false);
        if (location == PsdkRewardedAds.LOCATION)
        {
            events.NotifyRewardedAdClosed(hasWatchedToEnd);
        }

        return true;
    }

    public static void PrintShowRefused(string location, string reason) => Console.WriteLine("[PSDK] Show " + location + " refused, " + reason);
}

public interface IPsdkLocationManagerService
{
    void ReportLocation(string location);

    // False when the location could not show, e.g. because another ad is on screen.
    bool Show(string location);
}

// Every location counts as loaded.
internal class PsdkLocationManagerService : IPsdkLocationManagerService
{
    public void ReportLocation(string location) => Console.WriteLine("[PSDK] ReportLocation " + location);

    public bool Show(string location) => PSDKMgr.Instance.AdScreen.Show(location);
}

// A rewarded video is an ad on screen at LOCATION.
public class PsdkRewardedAds
{
    internal const string LOCATION = "rewardedVideo";

    internal bool mIsAvailable = true;

    public bool IsAdReady() => mIsAvailable;

    public bool ShowAd()
    {
        if (!mIsAvailable)
        {
            PsdkAdScreen.PrintShowRefused(LOCATION, "not available");
            return false;
        }

        return PSDKMgr.Instance.AdScreen.Show(LOCATION);
    }
}

public class PsdkBanners
{
    public void Show() => Console.WriteLine("[PSDK] Banner Show");
}
