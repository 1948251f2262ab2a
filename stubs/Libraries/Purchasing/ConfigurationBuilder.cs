// Stand-in for UnityEngine.Purchasing (Unity IAP): ConfigurationBuilder.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public partial class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public void AddProduct(string id, ProductType type)
        {
            // A repeated id is added again here; Unity's builder holds a set and keeps one
            // definition per id.
            products.Add(new ProductDefinition(id, type));
        }
    }
}
