// Stand-in for UnityEngine.Purchasing (Unity IAP): ProductType.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }
}
