// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;

namespace TabTale.Plugins.PSDK
{
    public class PsdkSocial
    {
        private bool mIsLoggedIn;

        public void Init()
        {
            Console.WriteLine("[PSDK] Social Init");
        }

        public void Login()
        {
            Console.WriteLine("[PSDK] Login");
            mIsLoggedIn = true;
            PsdkSingleton<PsdkEventSystem>.Instance.NotifySocialLoggedIn();
        }

        public void Logout()
        {
            Console.WriteLine("[PSDK] Logout");
            mIsLoggedIn = false;
            PsdkSingleton<PsdkEventSystem>.Instance.NotifySocialLoggedOut();
        }

        public bool IsLoggedIn()
        {
            return mIsLoggedIn;
        }

        public void SetPlayerScore(string leaderboardId, long score)
        {
            Console.WriteLine("[PSDK] SetPlayerScore " + leaderboardId + " " + score);
        }

        public void ShowLeaderboard()
        {
            Console.WriteLine("[PSDK] ShowLeaderboard");
        }
    }
}
