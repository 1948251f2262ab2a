// Stand-in for UnityEngine.Purchasing (Unity IAP): InitializationFailureReason.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
