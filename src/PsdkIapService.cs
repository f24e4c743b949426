/*
 * Maps game purchase items to SDK item ids and passes purchases, restores and ownership checks to
 * the PSDK billing service. Results arrive through SDK events subscribed in the constructor. A
 * completed purchase of a known id is reported as its item. A restore is reported only when it
 * brought back an owned item.
 */
using System;
using TabTale.Plugins.PSDK;

public class PsdkIapService : IapService
{
    private const string NO_ADS_ITEM_ID = "noads";

    public PsdkIapService()
    {
        PsdkSingleton<PsdkEventSystem>.Instance.onPurchaseCompleteEvent += OnSdkPurchaseComplete;
        PsdkSingleton<PsdkEventSystem>.Instance.onRestorePurchasesCompleteEvent += OnSdkRestorePurchasesComplete;
    }

    public override void InitiatePurchase(IapItem item)
    {
        PSDKMgr.Instance.GetBilling().PurchaseItem(GetItemId(item));
    }

    public override void RestorePurchases()
    {
        PSDKMgr.Instance.GetBilling().RestorePurchases();
    }

    public override bool IsPurchased(IapItem item)
    {
        return PSDKMgr.Instance.GetBilling().IsItemPurchased(GetItemId(item));
    }

    private static string GetItemId(IapItem item)
    {
        switch (item)
        {
            case IapItem.NoAds:
                return NO_ADS_ITEM_ID;
            default:
                // Any item other than NoAds throws here, so each new item needs its own case
                // before purchase or ownership calls use it.
                throw new ArgumentOutOfRangeException("item", item, "No SDK item id for this item.");
        }
    }

    private void OnSdkPurchaseComplete(string itemId)
    {
        // Items the game does not know are ignored.
        if (itemId == NO_ADS_ITEM_ID)
        {
            NotifyPurchaseComplete(IapItem.NoAds);
        }
    }

    private void OnSdkRestorePurchasesComplete(bool hasRestoredOwnedItem)
    {
        if (hasRestoredOwnedItem)
        {
            NotifyRestoreSuccessful();
        }
    }
}
