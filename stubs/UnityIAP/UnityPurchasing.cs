// Stands in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing and its store. The stand-in store knows the
// products it is given and answers every purchase unpaid: the listener hears OnPurchaseFailed, never ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.Products);
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            public Store(IStoreListener listener, IEnumerable<Product> products)
            {
                _listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>()
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }
    }
}
