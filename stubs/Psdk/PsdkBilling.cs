// Part of the publisher SDK stand-in: lets the game build and run without the real SDK.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Billing that is never paid: purchases fail, and only PsdkStandIn.MarkItemOwned makes an item
    /// owned.
    /// </summary>
    public class PsdkBilling
    {
        private readonly List<string> mOwnedItemIds = new List<string>();

        public void InitBilling()
        {
            Console.WriteLine("[PSDK] InitBilling");
        }

        public void PurchaseItem(string itemId)
        {
            Console.WriteLine("[PSDK] Purchase " + itemId + " refused, billing is unpaid");
            PsdkSingleton<PsdkEventSystem>.Instance.NotifyPurchaseFailed(itemId);
        }

        public void RestorePurchases()
        {
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            if (mOwnedItemIds.Count == 0)
            {
                Console.WriteLine("[PSDK] RestorePurchases found nothing");
                events.NotifyRestorePurchasesComplete(false);
                return;
            }

            Console.WriteLine("[PSDK] RestorePurchases restored " + string.Join(", ", mOwnedItemIds));
            // A copy, because a handler could mark another item owned while this loop runs.
            foreach (string itemId in mOwnedItemIds.ToArray())
            {
                events.NotifyPurchaseComplete(itemId);
            }

            events.NotifyRestorePurchasesComplete(true);
        }

        public bool IsItemPurchased(string itemId)
        {
            return mOwnedItemIds.Contains(itemId);
        }

        internal void MarkItemOwned(string itemId)
        {
            if (!mOwnedItemIds.Contains(itemId))
            {
                mOwnedItemIds.Add(itemId);
            }
        }
    }
}
