// Stands in for UnityEngine.Purchasing.ProductCollection (billing package).
namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] _products)
        {
            products = _products;
        }

        public Product[] all { get { return products; } }
    }
}
