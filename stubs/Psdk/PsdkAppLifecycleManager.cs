// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    public class PsdkAppLifecycleManager
    {
        public void SetConfigParams(int minimumSessionDurationInSec, int minimumTimeBetweenAdsInSec,
            int maximumBackgroundTimeStepInSec)
        {
            Console.WriteLine("[PSDK] SetConfigParams minimumSessionDurationInSec=" + minimumSessionDurationInSec
                + " minimumTimeBetweenAdsInSec=" + minimumTimeBetweenAdsInSec
                + " maximumBackgroundTimeStepInSec=" + maximumBackgroundTimeStepInSec);
        }
    }
}
