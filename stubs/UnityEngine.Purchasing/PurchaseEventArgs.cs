// Stands in for UnityEngine.Purchasing.PurchaseEventArgs (billing package).
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product _purchasedProduct)
        {
            purchasedProduct = _purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
