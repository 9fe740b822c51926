/*
 * Declares a disposable inventory item carrying its IInventoryItemData plus type, name and
 * quantity. It can hold nested items through PushItem, PopItem and GetContainedItems, and accepts
 * an IInventoryVisitor.
 */
using GameCore.Game.Inventory.Structure.Enums;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryItem : IDisposable
    {
        IInventoryItemData Data { get; }
        EInventoryItemType ItemType { get; }
        string Name { get; }
        int Quantity { get; }

        IEnumerable<IInventoryItem> GetContainedItems();
        void PushItem(IInventoryItem item);
        void PopItem(IInventoryItem item);
        void Accept(IInventoryVisitor visitor);
    }
}
