/*
 * Binds send events for bot sync; it is also updatable and disposable.
 */
using System;
using General.Interfaces;

namespace GameCore.Game.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncSender : IUpdatable, IDisposable
    {
        void BindSendEvents();
    }
}
