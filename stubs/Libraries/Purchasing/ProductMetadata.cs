// Stand-in for UnityEngine.Purchasing (Unity IAP): ProductMetadata.
namespace UnityEngine.Purchasing
{
    public partial class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        /// <summary>
        /// Only the price text is held; Unity's also has title, description and currency.
        /// </summary>
        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }
}
