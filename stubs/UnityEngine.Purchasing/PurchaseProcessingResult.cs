// Stands in for UnityEngine.Purchasing.PurchaseProcessingResult (billing package).
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
