// Stands in for UnityEngine.Purchasing.ConfigurationBuilder (billing package): collects the
// product ids; store configurations are accepted and ignored.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();
        readonly StandInStore store = new StandInStore();

        public static ConfigurationBuilder Instance(StandardPurchasingModule _module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)store;
        }

        public ConfigurationBuilder AddProduct(string _id, ProductType _type)
        {
            productIds.Add(_id);
            return this;
        }
    }
}
