// Part of the publisher SDK stand-in: the SDK's entry point, and its services' single instances.
using System;
using System.IO;

namespace TabTale.Plugins.PSDK;

public class PSDKMgr
{
    public static PSDKMgr Instance { get; } = new();

    internal PsdkAdScreen AdScreen { get; } = new();

    private readonly PsdkAppLifecycleManager mAppLifecycleManager = new();
    private readonly PsdkBilling mBilling = new();
    private readonly PsdkSocial mSocial = new();
    private readonly PsdkBanners mBanners = new();
    private readonly PsdkAnalytics mAnalytics = new();
    private readonly PsdkRateUs mRateUs = new();
    private readonly PsdkLocationManagerService mLocationManagerService = new();
    private readonly PsdkRewardedAds mRewardedAds = new();

    public bool Setup(object configuration, object language)
    {
        Console.WriteLine("[PSDK] Setup");
        return true;
    }

    public void AppIsReady()
    {
        Console.WriteLine("[PSDK] AppIsReady");
        PsdkSingleton<PsdkEventSystem>.Instance.NotifyPsdkReady();
    }

    public PsdkAppLifecycleManager GetAppLifecycleManager() => mAppLifecycleManager;

    public PsdkBilling GetBilling() => mBilling;

    public PsdkSocial GetSocial() => mSocial;

    public PsdkBanners GetBannersService() => mBanners;

    public IPsdkLocationManagerService GetLocationManagerService() => mLocationManagerService;

    public PsdkAnalytics GetAnalyticsService() => mAnalytics;

    public PsdkRewardedAds GetRewardedAdsService() => mRewardedAds;

    public PsdkRateUs GetRateUs() => mRateUs;

    // The text of Data/<name>.json next to the running app, or null when it is missing.
    public string GetAssetFile(string name)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Data", name + ".json");
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }
}

public static class PsdkSingleton<T> where T : class, new()
{
    public static T Instance { get; } = new();
}
