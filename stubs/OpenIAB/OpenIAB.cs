// Stand-in for the OnePF OpenIAB billing plugin: billing is supported, every purchase answers unpaid
// (purchase failed) unless a test's own call switches it to pay; consuming succeeds.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }
    public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs, discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames, availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class Inventory { }

    public class Purchase
    {
        public string Sku { get; internal set; }
        public override string ToString() { return "Purchase(" + Sku + ")"; }
    }

    public static class OpenIAB_iOS { public const string STORE = "appstore"; }
    public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void PurchaseSucceeded(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
        internal static void ConsumeSucceeded(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
    }

    public static class OpenIAB
    {
        /// <summary>Not part of the plugin: only a test's own call may set it, to have purchases paid.</summary>
        public static bool payForTests;
        public static readonly Dictionary<string, string> skus = new Dictionary<string, string>();
        public static readonly List<string> consumed = new List<string>();
        public static bool initialized;

        internal static void Reset() { payForTests = false; skus.Clear(); consumed.Clear(); initialized = false; }

        /// <summary>
        /// The mapping is only stored; purchases here never look it up.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { skus[storeName + ":" + sku] = storeSku; }

        /// <summary>
        /// Options are ignored and billingSupportedEvent fires synchronously inside this call; the
        /// plugin reports support later, once the store connection is set up, and can raise
        /// billingNotSupportedEvent instead.
        /// </summary>
        public static void init(Options options)
        {
            initialized = true;
            OpenIABEventManager.BillingSupported();
        }

        /// <summary>
        /// The payload is ignored and the result event fires before this returns.
        /// </summary>
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (payForTests) OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
            else OpenIABEventManager.PurchaseFailed(6, "Purchase was not paid");
        }

        public static void consumeProduct(Purchase purchase)
        {
            consumed.Add(purchase.Sku);
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
    }
}
