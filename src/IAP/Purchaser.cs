using UnityEngine.Purchasing;

namespace IAP
{
    /// <summary>
    /// The store's side of a purchase: sets the store up with the pay-shop products, asks it to buy,
    /// hands its answers to InAppPurchase, and confirms a purchase once the server has granted it.
    /// A purchase the store delivers and nobody confirmed is handed on again at the next set-up.
    /// </summary>
    public static class Purchaser
    {
        public class TransactionKey
        {
            public string ProductId;
            public string TransactionId;
            public string Receipt;
        }

        public static bool InitializeStart;
        public static bool InitializeFinish;

        private static IStoreController controller_;
        private static Product pending_;

        private class Listener : IStoreListener
        {
            public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
                controller_ = controller;
                InitializeFinish = true;
            }

            public void OnInitializeFailed(InitializationFailureReason error)
            {
                controller_ = null;
                InitializeFinish = true;
            }

            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
            {
                pending_ = e.purchasedProduct;
                InAppPurchase.OnProcessPurchase(Key(pending_));
                return PurchaseProcessingResult.Pending;
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
            {
                InAppPurchase.OnPurchaseFailed(reason);
            }
        }

        private static TransactionKey Key(Product p)
        {
            return new TransactionKey { ProductId = p.definition.id, TransactionId = p.transactionID, Receipt = p.receipt };
        }

        public static void Init()
        {
            InitializeStart = true;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var p in PayShopData.GetList()) { builder.AddProduct(p.ProductID, ProductType.Consumable); }
            UnityPurchasing.Initialize(new Listener(), builder);
        }

        public static void Buy(string product_id)
        {
            if (controller_ == null)
            {
                InAppPurchase.OnPurchaseFailed(PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            controller_.InitiatePurchase(product_id);
        }

        /// <summary>The purchase delivered but not yet confirmed, or null.</summary>
        public static TransactionKey GetIncompleteTransaction()
        {
            return pending_ == null ? null : Key(pending_);
        }

        public static void CompleteTransaction()
        {
            if (pending_ != null && controller_ != null) { controller_.ConfirmPendingPurchase(pending_); }
            pending_ = null;
        }
    }
}
