// Stand-in for UnityEngine.Purchasing (Unity IAP): ProductDefinition.
namespace UnityEngine.Purchasing
{
    public partial class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
            : this(id, id, type)
        {
        }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }
}
