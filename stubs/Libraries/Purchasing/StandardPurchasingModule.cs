// Stand-in for UnityEngine.Purchasing (Unity IAP): StandardPurchasingModule — the module of Unity's own stores.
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
