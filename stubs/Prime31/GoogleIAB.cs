// Stands in for the Prime31 Google in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Prime31.Utils).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
    public string originalJson;
    public override string ToString() { return "GooglePurchase " + originalJson; }
}

public class GoogleSkuInfo
{
    public string productId;
    public override string ToString() { return "GoogleSkuInfo " + productId; }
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

    internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
    internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
    internal static void QueryInventoryFailed(string error) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error); }
    internal static void PurchaseSucceeded(GooglePurchase p)
    {
        // The signature argument is always empty, unlike the plugin, which passes the store's
        // signature of the purchase data alongside it.
        if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(p.originalJson, "");
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(p);
    }
    internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
    internal static void ConsumeSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
    internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

/// <summary>No billing service here: every call answers at once through GoogleIABManager's events.</summary>
public static class GoogleIAB
{
    /// <summary>Test hook, default false. Only tests may set it, by their own call (never from a
    /// setting, file or the game): when true, purchaseProduct answers purchaseSucceededEvent as if paid.</summary>
    public static bool answerPaidForTest = false;

    static readonly Dictionary<string, GooglePurchase> s_Owned = new Dictionary<string, GooglePurchase>();
    static bool s_Init;

    /// <summary>
    /// publicKey is ignored and billing is reported supported at once, whereas the plugin passes
    /// the key to the device's billing service and reports back later.
    /// </summary>
    public static void init(string publicKey) { s_Init = true; GoogleIABManager.BillingSupported(); }

    public static void queryInventory(string[] skus)
    {
        if (!s_Init) { GoogleIABManager.QueryInventoryFailed("billing not initialized"); return; }
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        // Each requested sku comes back as product info holding only its id, while the store
        // returns details only for products it knows.
        foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
        GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(s_Owned.Values), infos);
    }

    public static void purchaseProduct(string sku)
    {
        if (!answerPaidForTest) { GoogleIABManager.PurchaseFailed("unpaid: no billing service here", 3); return; }
        GooglePurchase p = new GooglePurchase { productId = sku, originalJson = "{\"productId\":\"" + sku + "\"}" };
        s_Owned[sku] = p;
        GoogleIABManager.PurchaseSucceeded(p);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase p;
        if (s_Owned.TryGetValue(sku, out p)) { s_Owned.Remove(sku); GoogleIABManager.ConsumeSucceeded(p); }
        else GoogleIABManager.ConsumeFailed("not owned: " + sku);
    }
}

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            IEnumerable list = obj as IEnumerable;
            if (list == null || obj is string) { Debug.Log(obj); return; }
            List<string> items = new List<string>();
            foreach (object o in list) items.Add(o == null ? "null" : o.ToString());
            Debug.Log("[" + string.Join(", ", items) + "]");
        }
    }
}
