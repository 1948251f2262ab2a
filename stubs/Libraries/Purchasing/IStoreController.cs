// Stand-in for UnityEngine.Purchasing (Unity IAP): IStoreController — the initialised store: its products and purchases.
namespace UnityEngine.Purchasing
{
    public partial interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
}
