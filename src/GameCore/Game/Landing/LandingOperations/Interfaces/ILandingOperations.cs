/*
 * Declares updatable, disposable landing operations initialized with the local player and an
 * IInventoryOperations instance.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Interfaces;
using General.Interfaces;
using System;

namespace GameCore.Game.Landing.LandingOperations.Interfaces
{
    public interface ILandingOperations : IUpdatable, IDisposable
    {
        void Initialize(IPlayer localPlayer, IInventoryOperations inventoryOperations);
    }
}
