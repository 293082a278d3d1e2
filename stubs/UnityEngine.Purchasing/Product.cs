// Stands in for UnityEngine.Purchasing.Product (billing package): a store product; it has a
// receipt only after a purchase that a test approved (StandInStore.ApproveNextPurchase).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(string _id)
        {
            definition = new ProductDefinition(_id);
            metadata = new ProductMetadata(_id);
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }
}
