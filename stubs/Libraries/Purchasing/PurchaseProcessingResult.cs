// Stand-in for UnityEngine.Purchasing (Unity IAP): PurchaseProcessingResult — what the game answers to ProcessPurchase.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }
}
