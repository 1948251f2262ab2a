// Stand-in for UnityEngine.Purchasing (Unity IAP): PurchaseProcessingResult.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
