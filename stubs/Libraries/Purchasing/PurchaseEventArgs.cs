// Stand-in for UnityEngine.Purchasing (Unity IAP): PurchaseEventArgs — the product of a purchase the store reports as paid.
namespace UnityEngine.Purchasing
{
    public partial class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
