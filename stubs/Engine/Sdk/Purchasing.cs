// Stand-in for Unity IAP and the app store behind it: it sets up at once with the products it is
// given, and answers a purchase on a later frame. It answers unpaid (PaymentDeclined) unless the
// test's own call to StandInStore.Pay has made it pay; a paid purchase stays pending until it is
// confirmed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products_ = new List<string>();
        /// <summary>
        /// The module is ignored, and products are kept only by id, so their type is dropped.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products_.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = StandInStore.instance_;
            if (!store)
            {
                store = StandInStore.instance_ = new GameObject("StandInStore").AddComponent<StandInStore>();
                Object.DontDestroyOnLoad(store.gameObject);
            }
            store.listener_ = listener;
            store.products_ = builder.products_;
            // Answers at once, with null extensions; Unity IAP reports initialization later, with
            // a non-null extension provider.
            listener.OnInitialized(store, null);
        }
    }

    /// <summary>The store's stand-in.</summary>
    public class StandInStore : MonoBehaviour, IStoreController, IExtensionProvider
    {
        internal static StandInStore instance_;
        private static bool pay_;
        private static int transaction_;
        internal IStoreListener listener_;
        internal List<string> products_;
        private readonly Queue<Action> answers_ = new Queue<Action>();

        /// <summary>For a test's own call only: from now on purchases are paid.</summary>
        public static void Pay() { pay_ = true; }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            if (!products_.Contains(productId)) { answers_.Enqueue(() => listener_.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable)); }
            else if (!pay_) { answers_.Enqueue(() => listener_.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined)); }
            else
            {
                product.transactionID = "T" + (++transaction_) + "-" + Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
                // ProcessPurchase's answer is dropped here, so Complete finishes nothing; in Unity
                // IAP, Complete ends the transaction and Pending waits for ConfirmPendingPurchase.
                answers_.Enqueue(() => listener_.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
            }
        }

        /// <summary>
        /// Empty here; in Unity IAP this completes a purchase left pending.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }

        private void Update()
        {
            if (answers_.Count > 0) { answers_.Dequeue()(); }
        }
    }
}
