// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;
using System.IO;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr
    {
        private const string ASSET_FOLDER = "Data";
        private const string ASSET_EXTENSION = ".json";

        private static PSDKMgr smInstance;

        private readonly PsdkAdScreen mAdScreen = new PsdkAdScreen();
        private readonly PsdkAppLifecycleManager mAppLifecycleManager = new PsdkAppLifecycleManager();
        private readonly PsdkBilling mBilling = new PsdkBilling();
        private readonly PsdkSocial mSocial = new PsdkSocial();
        private readonly PsdkBanners mBanners = new PsdkBanners();
        private readonly PsdkAnalytics mAnalytics = new PsdkAnalytics();
        private readonly PsdkRateUs mRateUs = new PsdkRateUs();
        private readonly PsdkLocationManagerService mLocationManagerService;
        private readonly PsdkRewardedAds mRewardedAds;

        private PSDKMgr()
        {
            mLocationManagerService = new PsdkLocationManagerService(mAdScreen);
            mRewardedAds = new PsdkRewardedAds(mAdScreen);
        }

        public static PSDKMgr Instance
        {
            get
            {
                if (smInstance == null)
                {
                    smInstance = new PSDKMgr();
                }

                return smInstance;
            }
        }

        internal PsdkAdScreen AdScreen
        {
            get { return mAdScreen; }
        }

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

        public PsdkAppLifecycleManager GetAppLifecycleManager()
        {
            return mAppLifecycleManager;
        }

        public PsdkBilling GetBilling()
        {
            return mBilling;
        }

        public PsdkSocial GetSocial()
        {
            return mSocial;
        }

        public PsdkBanners GetBannersService()
        {
            return mBanners;
        }

        public IPsdkLocationManagerService GetLocationManagerService()
        {
            return mLocationManagerService;
        }

        public PsdkAnalytics GetAnalyticsService()
        {
            return mAnalytics;
        }

        public PsdkRewardedAds GetRewardedAdsService()
        {
            return mRewardedAds;
        }

        public PsdkRateUs GetRateUs()
        {
            return mRateUs;
        }

        /// <summary>
        /// Returns the text of Data/&lt;name&gt;.json next to the running app, or null when that file is
        /// missing.
        /// </summary>
        public string GetAssetFile(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, ASSET_FOLDER, name + ASSET_EXTENSION);
            if (!File.Exists(path))
            {
                return null;
            }

            return File.ReadAllText(path);
        }
    }
}
