// Stand-in for Prime31's Google Play billing plugin (Prime31): no store here; billing is not supported and nothing is bought. A purchase is recorded only through GoogleIABManager.purchaseSucceeded, which nothing in the game or the start calls.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }

        public string orderId;
        public string productId;
        public string purchaseToken;
        public string signature;
        public long purchaseTime;
        public string originalJson;
        public GooglePurchaseState purchaseState;
    }

    public class GoogleSkuInfo { }

    public static class GoogleIAB
    {
        const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
        internal static readonly List<GooglePurchase> s_purchases = new List<GooglePurchase>();

        public static void init(string publicKey) => GoogleIABManager.billingNotSupported("Billing service unavailable on device");
        public static void enableLogging(bool shouldEnable) { }
        public static void setAutoVerifySignatures(bool shouldVerify) { }

        /// <summary>
        /// Events here are raised at once, inside the call, so handlers run before it returns,
        /// where the plugin raises them later from the store's callbacks; the SkuInfo list is
        /// always empty.
        /// </summary>
        public static void queryInventory(string[] skus) =>
            GoogleIABManager.queryInventorySucceededEvent?.Invoke(s_purchases.FindAll(p => Array.IndexOf(skus, p.productId) >= 0), new List<GoogleSkuInfo>());

        public static void purchaseProduct(string sku) =>
            GoogleIABManager.purchaseFailedEvent?.Invoke("Billing service unavailable on device", BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE);

        /// <summary>
        /// Consuming only removes the purchase from the local list; no store is asked.
        /// </summary>
        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase = s_purchases.Find(p => p.productId == sku);
            if (purchase == null)
            {
                GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku);
                return;
            }
            s_purchases.Remove(purchase);
            GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
        }
    }

    public static class GoogleIABManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static Action<GooglePurchase> purchaseSucceededEvent;
        public static Action<string, int> purchaseFailedEvent;
        public static Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;

        public static void billingNotSupported(string error) => billingNotSupportedEvent?.Invoke(error);

        // For tests only: the store reports billing available, then a purchase made.
        public static void billingSupported() => billingSupportedEvent?.Invoke();
        public static void purchaseSucceeded(GooglePurchase purchase)
        {
            GoogleIAB.s_purchases.Add(purchase);
            purchaseSucceededEvent?.Invoke(purchase);
        }
    }
}
