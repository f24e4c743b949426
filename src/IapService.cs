/*
 * Holds the process-wide purchase implementation and raises static events when a purchase
 * completes or purchases are restored. Implementations call the Notify methods, and each raises
 * its event only when something is subscribed. Instance is null until SetServiceImplementation
 * runs.
 */
using System;

public abstract class IapService
{
    private static IapService smInstance;

    public static event Action<IapItem> OnPurchaseComplete;
    public static event Action OnRestoreSuccessful;

    public static IapService Instance
    {
        get { return smInstance; }
    }

    public static void SetServiceImplementation(IapService implementation)
    {
        smInstance = implementation;
    }

    public static void NotifyPurchaseComplete(IapItem item)
    {
        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(item);
        }
    }

    public static void NotifyRestoreSuccessful()
    {
        if (OnRestoreSuccessful != null)
        {
            OnRestoreSuccessful();
        }
    }

    public abstract void InitiatePurchase(IapItem item);

    public abstract void RestorePurchases();

    public abstract bool IsPurchased(IapItem item);
}
