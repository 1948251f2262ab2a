// Stand-in for UnityEngine.Purchasing (Unity IAP): InitializationFailureReason.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2
    }
}
