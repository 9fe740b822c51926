/*
 * Binds game events through BindEvents; disposable.
 */
using GameCore.Game.GameEventsInfo.Interfaces;
using System;

namespace GameCore.Game.GameEventsInfo.Interfaces
{
    public interface IGameEventsBinder : IDisposable
    {
        void BindEvents();
    }
}
