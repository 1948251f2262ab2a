// Stand-in for UnityEngine.Purchasing (Unity IAP): the store behind IStoreController; no purchase is ever paid.
namespace UnityEngine.Purchasing
{
    internal sealed partial class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection productCollection;

        internal StandInStoreController(IStoreListener listener, ProductCollection productCollection)
        {
            this.listener = listener;
            this.productCollection = productCollection;
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(Product product)
        {
            StandIn.Store.Attempted(product.definition.id);
            Answer(product);
        }

        // The store's answer, on a later frame: not paid.
        private void Answer(Product product)
        {
            StandIn.Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
        }
    }
}
