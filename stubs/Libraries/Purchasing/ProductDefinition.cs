// Stand-in for UnityEngine.Purchasing (Unity IAP): ProductDefinition.
namespace UnityEngine.Purchasing
{
    public partial class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        /// <summary>
        /// The product type is discarded; Unity's definition keeps it.
        /// </summary>
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }
}
