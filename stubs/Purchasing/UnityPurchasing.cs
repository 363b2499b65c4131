// Stand-in for Unity IAP's UnityPurchasing and the billing store behind it (UnityEngine.Purchasing).
// Initialize answers OnInitialized at once. The store takes no payment: every purchase ends in
// OnPurchaseFailed (PaymentDeclined) and a restore finds nothing. Only the test project can set
// `paid`; then a purchase goes to ProcessPurchase, and non-consumables bought so are remembered and
// replayed by RestoreTransactions.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        internal static bool paid = false;
        internal static readonly HashSet<string> owned = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                Console.WriteLine("[IAP] no products to sell");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            BillingStore store = new BillingStore(listener, new ProductCollection(builder.products));
            // OnInitialized runs before Initialize returns, whereas Unity IAP calls the listener
            // later, once the store answers.
            listener.OnInitialized(store, store);
        }
    }

    internal class BillingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        internal BillingStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                Console.WriteLine("[IAP] unknown product " + productId);
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product || !product.availableToPurchase)
            {
                Console.WriteLine("[IAP] product " + (product == null ? "(none)" : product.definition.id) + " is not for sale");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!UnityPurchasing.paid)
            {
                Console.WriteLine("[IAP] purchase of " + product.definition.id + " declined: no payment");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            Console.WriteLine("[IAP] purchase of " + product.definition.id + " paid");
            if (product.definition.type == ProductType.NonConsumable)
            {
                UnityPurchasing.owned.Add(product.definition.id);
            }
            Deliver(product);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T)
            {
                return (T)(object)this;
            }
            return default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            bool restored = false;
            foreach (Product product in products.all)
            {
                if (product.definition.type == ProductType.NonConsumable && UnityPurchasing.owned.Contains(product.definition.id))
                {
                    Console.WriteLine("[IAP] restoring " + product.definition.id);
                    Deliver(product);
                    restored = true;
                }
            }
            if (!restored)
            {
                Console.WriteLine("[IAP] restore found no purchases");
            }
            if (callback != null)
            {
                // The callback gets whether anything was restored, whereas Unity IAP's Apple
                // extension reports whether the restore request itself succeeded, which is true
                // even when nothing is found.
                callback(restored);
            }
        }

        private void Deliver(Product product)
        {
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            // A Pending result is only logged and never delivered again, whereas Unity IAP keeps
            // the transaction open until ConfirmPendingPurchase, which this stub's controller
            // lacks.
            if (result == PurchaseProcessingResult.Pending)
            {
                Console.WriteLine("[IAP] purchase of " + product.definition.id + " left pending by the game");
            }
        }
    }
}
