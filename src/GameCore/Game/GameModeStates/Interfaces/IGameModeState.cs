/*
 * Per-frame, disposable game mode state bound to a player through Initialize.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using General.Interfaces;

namespace GameCore.Game.GameModeStates.Interfaces
{
    public interface IGameModeState : IDisposable, IUpdatable
    {
        void Initialize(IPlayer player);
    }
}
