// Stand-in for Prime31's Google Play in-app billing plug-in (Prime31): a store that lists what is asked and is never paid.
// Billing answers as supported, an inventory query lists each product asked for (no price: nothing is on sale here, no
// purchases left open), and a purchase answers on the next frame with a receipt whose state is pending (4: not paid), which
// the game server refuses. Only a test's own call to GoogleIABManager.PayNextPurchase makes the next receipt a paid one (0).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PluginStandIns;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        const int Paid = 0, Pending = 4;   // the receipt's purchaseState: purchased / pending (Play Billing's originalJson)
        static int s_Orders;

        public static void init(string publicKey) => NextFrame.Post(() => GoogleIABManager.OnBillingSupported());

        public static void queryInventory(string[] skus)
        {
            var infos = new List<GoogleSkuInfo>();
            foreach (var sku in skus ?? new string[0])
                infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = "", price = "", priceCurrencyCode = "" });
            NextFrame.Post(() => GoogleIABManager.OnQueryInventorySucceeded(new List<GooglePurchase>(), infos));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            int state = GoogleIABManager.TakePaid() ? Paid : Pending;
            string order = "GPA.standin-" + (++s_Orders);
            var receipt = new Dictionary<string, object>
            {
                ["orderId"] = order, ["productId"] = sku, ["purchaseState"] = state, ["developerPayload"] = developerPayload ?? "",
            };
            var purchase = new GooglePurchase { productId = sku, orderId = order, originalJson = JsonConvert.SerializeObject(receipt), signature = "" };
            NextFrame.Post(() => GoogleIABManager.OnPurchaseSucceeded(purchase));
        }

        public static void consumeProduct(string sku) =>
            NextFrame.Post(() => GoogleIABManager.OnConsumePurchaseSucceeded(new GooglePurchase { productId = sku }));
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void OnBillingSupported() => billingSupportedEvent?.Invoke();
        internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) =>
            queryInventorySucceededEvent?.Invoke(purchases, skus);
        internal static void OnPurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
        internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);

        // ---- for tests only: nothing in a normal run calls this

        static bool s_PayNext;

        /// <summary>Test hook: the next purchase hands a paid receipt (every other purchase stays pending, unpaid).</summary>
        public static void PayNextPurchase() => s_PayNext = true;

        internal static bool TakePaid()
        {
            bool paid = s_PayNext;
            s_PayNext = false;
            return paid;
        }
    }

    public class GooglePurchase
    {
        public string productId { get; set; }
        public string orderId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }

        public override string ToString() => $"<GooglePurchase> productId: {productId}, orderId: {orderId}";
    }

    public class GoogleSkuInfo
    {
        public string productId { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string price { get; set; }
        public string priceCurrencyCode { get; set; }

        public override string ToString() => $"<GoogleSkuInfo> productId: {productId}, title: {title}, price: {price}";
    }

    public static class Utils
    {
        /// <summary>Logs the object as JSON.</summary>
        public static void logObject(object obj) => Debug.Log(JsonConvert.SerializeObject(obj, Formatting.Indented));
    }
}
