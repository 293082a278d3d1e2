// Stands in for UnityEngine.Purchasing.PurchaseFailureReason (billing package): the stand-in store
// answers PaymentDeclined.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
