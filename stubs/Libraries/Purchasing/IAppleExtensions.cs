// Stand-in for UnityEngine.Purchasing (Unity IAP): IStoreExtension and IAppleExtensions.
using System;

namespace UnityEngine.Purchasing
{
    public partial interface IStoreExtension
    {
    }

    public partial interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
