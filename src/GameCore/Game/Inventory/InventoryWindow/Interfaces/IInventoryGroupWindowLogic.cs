/*
 * Declares an inventory group window whose Initialize takes no inventory. Content comes either as
 * a full Draw, from item data or from items, or as single Add and Remove calls with item data.
 */
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using MVC.Interfaces;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryGroupWindowLogic : ILogic<EInventoryGroupWindowLogicUnit>
    {
        void Initialize();
        /// <summary>
        /// Thrown items are reported as IInventoryItemData, not as IInventoryItem.
        /// </summary>
        void SetOnThrowItem(Action<IInventoryItemData> onThrowItem);
        void Draw(IEnumerable<IInventoryItemData> data);
        void Draw(IEnumerable<IInventoryItem> items);
        void Add(IInventoryItemData itemData);
        void Remove(IInventoryItemData itemData);
        void ResetViewState();
        void Update();
    }
}
