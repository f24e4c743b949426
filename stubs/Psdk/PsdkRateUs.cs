// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    public class PsdkRateUs
    {
        public void Show()
        {
            Console.WriteLine("[PSDK] RateUs Show");
        }
    }
}
