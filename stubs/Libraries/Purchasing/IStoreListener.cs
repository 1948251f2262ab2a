// Stand-in for UnityEngine.Purchasing (Unity IAP): IStoreListener — what the game implements to hear from the store.
namespace UnityEngine.Purchasing
{
    public partial interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
}
