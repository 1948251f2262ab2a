// Stand-in for UnityEngine.Purchasing (Unity IAP): IStoreListener.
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
