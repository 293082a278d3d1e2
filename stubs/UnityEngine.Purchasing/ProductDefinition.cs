// Stands in for UnityEngine.Purchasing.ProductDefinition (billing package).
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string _id)
        {
            id = _id;
        }

        public string id { get; private set; }
    }
}
