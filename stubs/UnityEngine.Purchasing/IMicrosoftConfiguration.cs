// Stands in for UnityEngine.Purchasing.IMicrosoftConfiguration (billing package); kept, unused.
namespace UnityEngine.Purchasing
{
    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }
}
