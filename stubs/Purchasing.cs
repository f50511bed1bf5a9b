// Stand-in for the app store's billing (UnityEngine.Purchasing), not rebuilt: the store knows the
// products the game asks for, with the prices its host sets in the catalogue, and answers every
// purchase as not paid unless a test's own call sets paysPurchases. A restore restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class Product
    {
        public string id;
        public string localizedPriceString;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        Product[] products { get; }
        void InitiatePurchase(string productId);
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's price list, product id to price text.</summary>
        public static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>();

        /// <summary>False: no purchase is paid. Only a test sets it.</summary>
        public static bool paysPurchases;

        public static void Initialize(IStoreListener listener, params string[] productIds)
        {
            listener.OnInitialized(new Store(listener, productIds.Select(id => new Product { id = id, localizedPriceString = catalogue[id] }).ToArray()));
        }

        private class Store : IStoreController
        {
            private readonly IStoreListener listener;

            public Store(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = products;
            }

            public Product[] products { get; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.First(p => p.id == productId);
                Debug.Log("[store] purchase " + productId + (paysPurchases ? " paid" : " not paid"));
                if (paysPurchases)
                {
                    listener.ProcessPurchase(product);
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[store] restore: nothing to restore");
                callback(true);
            }
        }
    }
}
