// Stand-in for UnityEngine.Purchasing (Unity IAP): PurchaseEventArgs.
namespace UnityEngine.Purchasing
{
    public partial class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }
}
