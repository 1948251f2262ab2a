// Stand-in for UnityEngine.Purchasing (Unity IAP): Product.
namespace UnityEngine.Purchasing
{
    public partial class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; private set; }

        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.receipt = receipt;
            // Every product is marked purchasable; Unity sets this flag from what the store
            // reports.
            availableToPurchase = true;
        }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }
}
