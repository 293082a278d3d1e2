// Stands in for UnityEngine.Purchasing.IStoreExtension (billing package).
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
