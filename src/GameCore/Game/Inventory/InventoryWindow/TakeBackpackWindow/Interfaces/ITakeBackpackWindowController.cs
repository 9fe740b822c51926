/*
 * Declares the take-backpack window, an ILogic and IWindow initialized with an IInventory. It is
 * filled by full Draw calls or by single Add and Remove calls, lets callers set a state per item's
 * data, and passes the selected items as one IEnumerable of item data to the callback from
 * SetOnTakeSelectedItems.
 */
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackWindowController : ILogic<ETakeBackpackWindowLogicUnit>, IWindow
    {
        bool IsOpen { get; }
        void Initialize(IInventory inventory);
        void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state);
        void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake);
        void Draw(IEnumerable<IInventoryItemData> data);
        void Draw(IEnumerable<IInventoryItem> items);
        void Add(IInventoryItemData itemData);
        void Remove(IInventoryItemData itemData);
        void UpdateItemViewsStates();
    }
}
