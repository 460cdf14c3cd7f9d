// Stand-in for the Tapjoy SDK (TapjoyUnity): no Tapjoy service here; it never connects, events go nowhere, currency requests fail and no offerwall content comes.
using System;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        const string NOT_CONNECTED = "Tapjoy is not connected";

        public static event Action<string, int> OnGetCurrencyBalanceResponse;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure;
        public static event Action<string, int> OnSpendCurrencyResponse;
        public static event Action<string> OnSpendCurrencyResponseFailure;

        public static bool IsConnected => false;
        public static bool IsPushNotificationDisabled { get; private set; }

        public static void Connect() { }    // no service to reach: stays disconnected
        public static void SetPushNotificationDisabled(bool disable) => IsPushNotificationDisabled = disable;
        public static void TrackEvent(string category, string name, long value) { }
        public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId) { }
        public static void GetCurrencyBalance() => OnGetCurrencyBalanceResponseFailure?.Invoke(NOT_CONNECTED);
        public static void SpendCurrency(int amount) => OnSpendCurrencyResponseFailure?.Invoke(NOT_CONNECTED);
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentDismiss;

        public static TJPlacement CreatePlacement(string placementName) => new TJPlacement();
        public void RequestContent() => OnRequestFailure?.Invoke(this, "Tapjoy is not connected");
        public void ShowContent() { }   // never ready: no content to show
    }
}
