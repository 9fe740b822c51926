/*
 * Per-frame, disposable inventory operations bound to the local player through Initialize.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using General.Interfaces;

namespace GameCore.Game.GameModeStates.Operations.Interfaces
{
    public interface IInventoryOperationsPolygon : IDisposable, IUpdatable
    {
        void Initialize(IPlayer localPlayer);
    }
}
