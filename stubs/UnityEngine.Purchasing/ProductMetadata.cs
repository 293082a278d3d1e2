// Stands in for UnityEngine.Purchasing.ProductMetadata (billing package): plain title,
// description and price.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        /// <summary>
        /// Fixed for every product; the package reads these from the store.
        /// </summary>
        internal ProductMetadata(string _id)
        {
            localizedTitle = "Premium (" + _id + ")";
            localizedDescription = "No ads and hints";
            isoCurrencyCode = "EUR";
            localizedPrice = 1.99m;
            localizedPriceString = "1,99 €";
        }

        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string localizedPriceString { get; private set; }
    }
}
