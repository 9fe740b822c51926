/*
 * Declares the top-level inventory window, which is an ILogic, an IWindow and disposable. It is
 * initialized with an IInventory and reports thrown items as IInventoryItemData through
 * SetOnThrowCallback.
 */
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryWindow : ILogic<EInventoryWindowLogicUnit>, IWindow, IDisposable
    {
        void Initialize(IInventory inventory);

        void SetInventoryButtonState(bool state);
        void SetOnThrowCallback(Action<IInventoryItemData> onThrow);
    }
}
