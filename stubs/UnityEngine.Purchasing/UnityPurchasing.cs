// Stands in for UnityEngine.Purchasing.UnityPurchasing (billing package): initializes the
// stand-in store and answers OnInitialized with the builder's products at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
        {
            StandInStore store = (StandInStore)_builder.Configure<IMicrosoftConfiguration>();
            store.Open(_listener, _builder.productIds);
            _listener.OnInitialized(store, store);
        }
    }
}
