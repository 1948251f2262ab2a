// Stand-in for UnityEngine.Purchasing (Unity IAP): IPurchasingModule — a store module given to ConfigurationBuilder.
namespace UnityEngine.Purchasing
{
    public partial interface IPurchasingModule
    {
    }
}
