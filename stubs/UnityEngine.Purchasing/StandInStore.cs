// Stand-in for the billing store behind UnityEngine.Purchasing (the store's controller, its
// extensions and configurations). Every purchase is answered unpaid (PaymentDeclined), except
// the one after a test's own call of ApproveNextPurchase, which goes through with a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IMicrosoftConfiguration, IGooglePlayConfiguration
    {
        static bool approveNext;

        IStoreListener listener;
        ProductCollection collection;

        /// <summary>For tests only: the next purchase goes through.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        internal void Open(IStoreListener _listener, List<string> _productIds)
        {
            listener = _listener;
            List<Product> list = new List<Product>();
            foreach (string id in _productIds)
            {
                list.Add(new Product(id));
            }
            collection = new ProductCollection(list.ToArray());
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(Product _product)
        {
            Console.WriteLine("[store] purchase " + _product.definition.id);
            if (approveNext)
            {
                approveNext = false;
                _product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                Console.WriteLine("[store] paid " + _product.definition.id);
                listener.ProcessPurchase(new PurchaseEventArgs(_product));
            }
            else
            {
                Console.WriteLine("[store] unpaid " + _product.definition.id);
                listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> _callback)
        {
        }

        public bool useMockBillingSystem { get; set; }

        public void SetPublicKey(string _key)
        {
        }
    }
}
