// Stand-in for UnityEngine.Purchasing (Unity IAP): IStoreController.
namespace UnityEngine.Purchasing
{
    public partial interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
}
