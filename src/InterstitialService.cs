/// <summary>
/// Holds one global ad service instance. Instance stays null until SetServiceImplementation is
/// called, and any later call replaces it.
/// </summary>
public abstract class InterstitialService
{
    private static InterstitialService smInstance;

    public static InterstitialService Instance
    {
        get { return smInstance; }
    }

    public static void SetServiceImplementation(InterstitialService implementation)
    {
        smInstance = implementation;
    }

    public abstract void ShowInterstitial(string location, InterstitialCallback callback);
}
