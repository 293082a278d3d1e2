// Stands in for UnityEngine.Purchasing.IAppleExtensions (billing package); no purchase is ever
// deferred here.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> _callback);
    }
}
