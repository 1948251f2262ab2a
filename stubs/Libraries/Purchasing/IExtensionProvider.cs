// Stand-in for UnityEngine.Purchasing (Unity IAP): IExtensionProvider.
namespace UnityEngine.Purchasing
{
    public partial interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
