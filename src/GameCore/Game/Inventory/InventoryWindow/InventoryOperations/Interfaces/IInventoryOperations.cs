/*
 * Declares updatable, disposable inventory operations for the player given to Initialize,
 * including opening to collect drop items and trying to use an aid kit.
 */
using GameCore.Game.Characters.Player.Interfaces;
using General.Interfaces;
using System;

namespace GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Interfaces
{
    public interface IInventoryOperations : IDisposable, IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void OpenAndCollectDropItems();
        void TryToUseAidKit();
    }
}
