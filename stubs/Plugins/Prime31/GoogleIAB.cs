// Stand-in for Prime31's Google Play in-app billing plug-in (Prime31): billing is not available here. Every call answers
// on the next frame with its failure event; only a test's own call to a GoogleIABManager.Raise* hook reports success.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PluginStandIns;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        const string NotAvailable = "billing is not available here";
        const int BillingUnavailable = 3;   // Google Play's BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE

        public static void init(string publicKey) => NextFrame.Post(() => GoogleIABManager.OnBillingNotSupported(NotAvailable));

        public static void queryInventory(string[] skus) => NextFrame.Post(() => GoogleIABManager.OnQueryInventoryFailed(NotAvailable));

        public static void purchaseProduct(string sku, string developerPayload = "") =>
            NextFrame.Post(() => GoogleIABManager.OnPurchaseFailed(NotAvailable, BillingUnavailable));

        public static void consumeProduct(string sku) => NextFrame.Post(() => GoogleIABManager.OnConsumePurchaseFailed(NotAvailable));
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

        internal static void OnBillingNotSupported(string error) => billingNotSupportedEvent?.Invoke(error);
        internal static void OnQueryInventoryFailed(string error) => queryInventoryFailedEvent?.Invoke(error);
        internal static void OnPurchaseFailed(string error, int response) => purchaseFailedEvent?.Invoke(error, response);
        internal static void OnConsumePurchaseFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);

        // ---- for tests only: nothing in a normal run calls these

        /// <summary>Test hook: reports billing as supported.</summary>
        public static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();

        /// <summary>Test hook: answers an inventory query with these purchases and products.</summary>
        public static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) =>
            queryInventorySucceededEvent?.Invoke(purchases ?? new List<GooglePurchase>(), skus ?? new List<GoogleSkuInfo>());

        /// <summary>Test hook: reports this purchase as paid.</summary>
        public static void RaisePurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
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
