/*
 * Declares one disposable group of an inventory, typed by EInventoryGroupType and holding
 * IInventoryItem entries up to a MaxItemsCount. It raises events when an item is added, removed or
 * changes quantity, finds the first item by name, and accepts an IInventoryVisitor.
 */
using GameCore.Game.Inventory.Structure.Enums;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryGroup : IDisposable
    {
        event Action<IInventoryItem> OnAddItem;
        event Action<IInventoryItem> OnRemoveItem;
        event Action<IInventoryItem> OnChangeQuantity;

        int ItemsCount { get; }
        int MaxItemsCount { get; }
        EInventoryGroupType GroupType { get; }

        IEnumerable<IInventoryItem> GetContainsItems();
        IInventoryItem GetFirstItem(string name);
        void PushItem(IInventoryItem item);
        void PopItem(IInventoryItem item);
        void RemoveAll();
        void Accept(IInventoryVisitor visitor);
        void ChangeItemQuantity(IInventoryItem item);
    }
}
