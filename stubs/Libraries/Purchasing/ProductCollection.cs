// Stand-in for UnityEngine.Purchasing (Unity IAP): ProductCollection.
namespace UnityEngine.Purchasing
{
    public partial class ProductCollection
    {
        private readonly Product[] products;

        public ProductCollection(Product[] products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get { return (Product[])products.Clone(); }
        }

        public Product WithID(string id)
        {
            foreach (Product product in products)
            {
                if (product.definition.id == id) return product;
            }
            return null;
        }
    }
}
