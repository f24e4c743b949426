using UnityEngine;

/// <summary>
/// The rate-us prompt shows at most once a session and never again once the user rated.
/// </summary>
public static class RateUsState
{
    private const string RATE_GIVEN_KEY = "isRateGiven";

    private static bool smIsShownThisSession;

    public static bool IsEligibleForRateUs()
    {
        return !smIsShownThisSession && PlayerPrefs.GetInt(RATE_GIVEN_KEY, 0) == 0;
    }

    public static void MarkRateUsShownThisSession()
    {
        smIsShownThisSession = true;
    }

    public static void MarkRateGiven()
    {
        PlayerPrefs.SetInt(RATE_GIVEN_KEY, 1);
    }
}
