// Stands in for Unity IAP's UnityEngine.Purchasing.IStoreListener: what the store calls back on the game.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEventArgs);
        void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason);
    }
}
