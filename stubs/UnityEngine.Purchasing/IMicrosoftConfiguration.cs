// Stands in for UnityEngine.Purchasing.IMicrosoftConfiguration (billing package): Purchases turns
// the Microsoft store's mock billing on through it; the stand-in store keeps the flag only.
namespace UnityEngine.Purchasing
{
    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }
}
