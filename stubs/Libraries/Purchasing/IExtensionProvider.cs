// Stand-in for UnityEngine.Purchasing (Unity IAP): IExtensionProvider — gives the store-specific extensions.
namespace UnityEngine.Purchasing
{
    public partial interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
