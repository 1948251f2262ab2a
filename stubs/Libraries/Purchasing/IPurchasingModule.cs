// Stand-in for UnityEngine.Purchasing (Unity IAP): IPurchasingModule.
namespace UnityEngine.Purchasing
{
    public partial interface IPurchasingModule
    {
    }
}
