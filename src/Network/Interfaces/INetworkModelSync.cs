/*
 * Adds and removes SyncHandler callbacks, and is disposable.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkModelSync : IDisposable
    {
        void AddHandler(SyncHandler handler);
        void RemoveHanlder(SyncHandler handler);
    }
}
