// Stand-in for UnityEngine.Purchasing (Unity IAP): the store extensions; restoring finds nothing.
using System;

namespace UnityEngine.Purchasing
{
    internal sealed partial class StandInExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            StandIn.Engine.Post(() => callback(true));
        }
    }
}
