// Stands in for UnityEngine.Purchasing.IExtensionProvider (billing package).
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
