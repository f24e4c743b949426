// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Events the SDK raises towards the game. Only the stand-in raises them, through the Notify
    /// methods.
    /// </summary>
    public class PsdkEventSystem
    {
        public event Action onPsdkReady;
        public event Action<AppLifeCycleResumeState> onResumeEvent;
        public event Action<bool> pauseGameMusicEvent;
// Every location counts as loaded from the start, so the stand-in never raises this event.
#pragma warning disable CS0067
        public event Action<string, long> onLocationLoadedEvent;
#pragma warning restore CS0067
        public event Action<string, long> onShownEvent;
        public event Action<string, long> onClosedEvent;
        public event Action<string, Dictionary<string, object>> OnRequestEngagementCompleteEvent;
        /// <summary>
        /// Raised with the item id for each item a purchase or a restore makes the player's.
        /// </summary>
        public event Action<string> onPurchaseCompleteEvent;
        public event Action<string> onPurchaseFailedEvent;
        /// <summary>
        /// True when the restore brought back at least one owned item.
        /// </summary>
        public event Action<bool> onRestorePurchasesCompleteEvent;
        public event Action onSocialLoggedInEvent;
        public event Action onSocialLoggedOutEvent;
        /// <summary>
        /// True when the rewarded video was watched to the end.
        /// </summary>
        public event Action<bool> onRewardedAdClosedEvent;

        internal void NotifyPsdkReady()
        {
            if (onPsdkReady != null)
            {
                onPsdkReady();
            }
        }

        internal void NotifyResume(AppLifeCycleResumeState resumeState)
        {
            if (onResumeEvent != null)
            {
                onResumeEvent(resumeState);
            }
        }

        internal void NotifyPauseGameMusic(bool isPaused)
        {
            if (pauseGameMusicEvent != null)
            {
                pauseGameMusicEvent(isPaused);
            }
        }

        internal void NotifyShown(string location, long attributes)
        {
            if (onShownEvent != null)
            {
                onShownEvent(location, attributes);
            }
        }

        internal void NotifyClosed(string location, long attributes)
        {
            if (onClosedEvent != null)
            {
                onClosedEvent(location, attributes);
            }
        }

        internal void NotifyRequestEngagementComplete(string decisionPoint, Dictionary<string, object> response)
        {
            if (OnRequestEngagementCompleteEvent != null)
            {
                OnRequestEngagementCompleteEvent(decisionPoint, response);
            }
        }

        internal void NotifyPurchaseComplete(string itemId)
        {
            if (onPurchaseCompleteEvent != null)
            {
                onPurchaseCompleteEvent(itemId);
            }
        }

        internal void NotifyPurchaseFailed(string itemId)
        {
            if (onPurchaseFailedEvent != null)
            {
                onPurchaseFailedEvent(itemId);
            }
        }

        internal void NotifyRestorePurchasesComplete(bool success)
        {
            if (onRestorePurchasesCompleteEvent != null)
            {
                onRestorePurchasesCompleteEvent(success);
            }
        }

        internal void NotifySocialLoggedIn()
        {
            if (onSocialLoggedInEvent != null)
            {
                onSocialLoggedInEvent();
            }
        }

        internal void NotifySocialLoggedOut()
        {
            if (onSocialLoggedOutEvent != null)
            {
                onSocialLoggedOutEvent();
            }
        }

        internal void NotifyRewardedAdClosed(bool hasWatchedToEnd)
        {
            if (onRewardedAdClosedEvent != null)
            {
                onRewardedAdClosedEvent(hasWatchedToEnd);
            }
        }
    }
}
