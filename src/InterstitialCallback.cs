/// <summary>
/// Runs once when the interstitial closes, or at once when no ad shows.
/// </summary>
public delegate void InterstitialCallback();
