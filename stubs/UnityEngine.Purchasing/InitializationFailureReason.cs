// Stands in for UnityEngine.Purchasing.InitializationFailureReason (billing package).
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
