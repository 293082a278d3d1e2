// Stands in for UnityEngine.Purchasing.IGooglePlayConfiguration (billing package): Purchases sets
// the Google Play key through it; the stand-in store ignores the key.
namespace UnityEngine.Purchasing
{
    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string _key);
    }
}
