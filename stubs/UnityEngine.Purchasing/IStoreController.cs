// Stands in for UnityEngine.Purchasing.IStoreController (billing package).
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product _product);
    }
}
