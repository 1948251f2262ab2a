// Stand-in for UnityEngine.Purchasing (Unity IAP): the store extensions; restoring finds nothing.
using System;

namespace UnityEngine.Purchasing
{
    internal sealed partial class StandInExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) StandIn.Engine.Post(() => callback(true));
        }
    }
}
