// Stand-in for the Unibill in-app billing plug-in. No store is reached: the player never pays, so
// a purchase answers failed. Only a test's own call raises a completed or cancelled purchase.
using System;

namespace Unibill {
    public class PurchaseEvent {
        public PurchasableItem PurchasedItem { get; private set; }

        public PurchaseEvent(PurchasableItem item) {
            PurchasedItem = item;
        }
    }

    public class PurchaseFailedEvent {
    }
}

public class PurchasableItem {
    public string Id { get; private set; }

    public PurchasableItem(string id) {
        Id = id;
    }
}

public static class Unibiller {
    public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;

    public static bool Initialised { get { return true; } }

    /// <summary>The stand-in store takes no payment: every purchase fails.</summary>
    public static void initiatePurchase(string itemId) {
        if (onPurchaseFailed != null) {
            onPurchaseFailed(new Unibill.PurchaseFailedEvent());
        }
    }

    /// <summary>For tests only: the store reports the item as paid.</summary>
    public static void raisePurchaseCompletedForTest(string itemId) {
        if (onPurchaseCompleteEvent != null) {
            onPurchaseCompleteEvent(new Unibill.PurchaseEvent(new PurchasableItem(itemId)));
        }
    }

    /// <summary>For tests only: the player backs out of the store's dialog.</summary>
    public static void raisePurchaseCancelledForTest(string itemId) {
        if (onPurchaseCancelled != null) {
            onPurchaseCancelled(new PurchasableItem(itemId));
        }
    }
}
