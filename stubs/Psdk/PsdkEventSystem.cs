// Part of the publisher SDK stand-in: the events the SDK raises towards the game.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK;

public enum AppLifeCycleResumeState
{
    ResumeWithNoRestart,
    ResumeWithRestart,
}

public class PsdkEventSystem
{
    public event Action onPsdkReady;
    public event Action<AppLifeCycleResumeState> onResumeEvent;
    public event Action<bool> pauseGameMusicEvent;
// Every location counts as loaded from the start, so this is never raised.
#pragma warning disable CS0067
    public event Action<string, long> onLocationLoadedEvent;
#pragma warning restore CS0067
    public event Action<string, long> onShownEvent;
    public event Action<string, long> onClosedEvent;
    public event Action<string, Dictionary<string, object>> OnRequestEngagementCompleteEvent;
    public event Action<string> onPurchaseCompleteEvent;
    public event Action<bool> onRestorePurchasesCompleteEvent;
    public event Action onSocialLoggedInEvent;
    public event Action onSocialLoggedOutEvent;
    public event Action<bool> onRewardedAdClosedEvent;

    internal void NotifyPsdkReady() => onPsdkReady?.Invoke();

    internal void NotifyResume(AppLifeCycleResumeState resumeState) => onResumeEvent?.Invoke(resumeState);

    internal void NotifyPauseGameMusic(bool isPaused) => pauseGameMusicEvent?.Invoke(isPaused);

    internal void NotifyShown(string location) => onShownEvent?.Invoke(location, 0);

    internal void NotifyClosed(string location) => onClosedEvent?.Invoke(location, 0);

    internal void NotifyRequestEngagementComplete(string decisionPoint, Dictionary<string, object> response) =>
        OnRequestEngagementCompleteEvent?.Invoke(decisionPoint, response);

    internal void NotifyPurchaseComplete(string itemId) => onPurchaseCompleteEvent?.Invoke(itemId);

    internal void NotifyRestorePurchasesComplete(bool hasRestoredAny) => onRestorePurchasesCompleteEvent?.Invoke(hasRestoredAny);

    internal void NotifySocialLoggedIn() => onSocialLoggedInEvent?.Invoke();

    internal void NotifySocialLoggedOut() => onSocialLoggedOutEvent?.Invoke();

    internal void NotifyRewardedAdClosed(bool hasWatchedToEnd) => onRewardedAdClosedEvent?.Invoke(hasWatchedToEnd);
}
