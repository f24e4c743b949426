// Part of the publisher SDK stand-in: the app life cycle, billing, social, rating and analytics services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TabTale.Plugins.PSDK;

public class PsdkAppLifecycleManager
{
    public void SetConfigParams(int minimumSessionDurationInSec, int minimumTimeBetweenAdsInSec, int maximumBackgroundTimeStepInSec) =>
        Console.WriteLine("[PSDK] SetConfigParams minimumSessionDurationInSec=" + minimumSessionDurationInSec + " minimumTimeBetweenAdsInSec=" +
                          minimumTimeBetweenAdsInSec + " maximumBackgroundTimeStepInSec=" + maximumBackgroundTimeStepInSec);
}

// Never paid: purchases fail, and only PsdkStandIn.MarkItemOwned makes an item owned.
public class PsdkBilling
{
    internal readonly List<string> mOwnedItemIds = new();

    public void InitBilling() => Console.WriteLine("[PSDK] InitBilling");

    public void PurchaseItem(string itemId) => Console.WriteLine("[PSDK] Purchase " + itemId + " refused, billing is unpaid");

    public void RestorePurchases()
    {
        PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
        Console.WriteLine(mOwnedItemIds.Count == 0 ? "[PSDK] RestorePurchases found nothing" : "[PSDK] RestorePurchases restored " + string.Join(", ", mOwnedItemIds));
        // A copy, as a handler could mark another item owned meanwhile.
        mOwnedItemIds.ToList().ForEach(events.NotifyPurchaseComplete);
        events.NotifyRestorePurchasesComplete(mOwnedItemIds.Count > 0);
    }

    public bool IsItemPurchased(string itemId) => mOwnedItemIds.Contains(itemId);
}

public class PsdkSocial
{
    private bool mIsLoggedIn;

    public void Init() => Console.WriteLine("[PSDK] Social Init");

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

    public bool IsLoggedIn() => mIsLoggedIn;

    public void SetPlayerScore(string leaderboardId, long score) => Console.WriteLine("[PSDK] SetPlayerScore " + leaderboardId + " " + score);

    public void ShowLeaderboard() => Console.WriteLine("[PSDK] ShowLeaderboard");
}

public class PsdkRateUs
{
    public void Show() => Console.WriteLine("[PSDK] RateUs Show");
}

public class PsdkAnalytics
{
    private string mPendingDecisionPoint;

    // "[PSDK] LogEvent name {key=value, key=value}", in insertion order.
    public void LogEvent(string eventName, Dictionary<string, object> parameters) =>
        Console.WriteLine("[PSDK] LogEvent " + eventName + " {" +
                          string.Join(", ", (parameters ?? new()).Select(parameter => parameter.Key + "=" + FormatValue(parameter.Value))) + "}");

    // Only the latest request is kept, until the host answers it through PsdkStandIn.AnswerEngagement.
    public void RequestEngagement(string decisionPoint, Dictionary<string, object> parameters)
    {
        Console.WriteLine("[PSDK] RequestEngagement " + decisionPoint);
        mPendingDecisionPoint = decisionPoint;
    }

    internal void AnswerEngagement(Dictionary<string, object> parameters)
    {
        string decisionPoint = mPendingDecisionPoint;
        if (decisionPoint != null)
        {
            // Cleared first, so that a handler may make a new request.
            mPendingDecisionPoint = null;
            Dictionary<string, object> response = parameters == null ? new() : new() { { "parameters", parameters } };
            Console.WriteLine("[PSDK] AnswerEngagement " + decisionPoint);
            PsdkSingleton<PsdkEventSystem>.Instance.NotifyRequestEngagementComplete(decisionPoint, response);
        }
    }

    private static string FormatValue(object value) => value switch
    {
        null => "null",
        bool flag => flag ? "true" : "false",
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
