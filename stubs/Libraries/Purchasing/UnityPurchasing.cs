// Stand-in for UnityEngine.Purchasing (Unity IAP): UnityPurchasing.Initialize, answered on a later frame.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static partial class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition, new ProductMetadata(StandIn.Store.PriceOf(definition.id)), null));
            }
            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products.ToArray()));
            // Initialisation always succeeds here, so OnInitializeFailed is never called.
            StandIn.Engine.Post(() => listener.OnInitialized(controller, new StandInExtensionProvider()));
        }
    }
}
