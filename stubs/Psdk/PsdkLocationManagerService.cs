// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Every location counts as loaded, so Show succeeds whenever no ad is on screen.
    /// </summary>
    internal class PsdkLocationManagerService : IPsdkLocationManagerService
    {
        private readonly PsdkAdScreen mAdScreen;

        public PsdkLocationManagerService(PsdkAdScreen adScreen)
        {
            mAdScreen = adScreen;
        }

        public void ReportLocation(string location)
        {
            Console.WriteLine("[PSDK] ReportLocation " + location);
        }

        public bool Show(string location)
        {
            return mAdScreen.Show(location);
        }
    }
}
