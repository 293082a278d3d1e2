// Stands in for UnityEngine.Purchasing.IStoreListener (billing package): the game's side of the store.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e);
        void OnPurchaseFailed(Product _i, PurchaseFailureReason _p);
        void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
    }
}
