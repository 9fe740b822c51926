/*
 * Binds receive events for bot sync; Dispose comes with the contract.
 */
using System;

namespace GameCore.Game.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncReceiver : IDisposable
    {
        void BindReceiveEvents();
    }
}
