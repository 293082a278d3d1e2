// Stands in for UnityEngine.Purchasing.IGooglePlayConfiguration (billing package); kept, unused.
namespace UnityEngine.Purchasing
{
    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string _key);
    }
}
