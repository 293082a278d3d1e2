// Stands in for UnityEngine.Purchasing.StandardPurchasingModule (billing package).
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
