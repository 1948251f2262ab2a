// Stand-in for UnityEngine.Purchasing (Unity IAP): StandardPurchasingModule.
namespace UnityEngine.Purchasing
{
    public partial class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
