// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    public class PsdkBanners
    {
        private bool mIsShown;

        internal bool IsShown
        {
            get { return mIsShown; }
        }

        public void Show()
        {
            Console.WriteLine("[PSDK] Banner Show");
            mIsShown = true;
        }
    }
}
