// Stands in for UnityEngine.Purchasing.ProductType (billing package).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }
}
