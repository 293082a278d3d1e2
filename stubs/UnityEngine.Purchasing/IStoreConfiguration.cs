// Stands in for UnityEngine.Purchasing.IStoreConfiguration (billing package).
namespace UnityEngine.Purchasing
{
    public interface IStoreConfiguration
    {
    }
}
