// Stands in for Unity IAP's UnityEngine.Purchasing.IAppleExtensions (restoring App Store purchases).
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
