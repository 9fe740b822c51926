/*
 * A base inventory item that wraps an item data object and can hold other items inside it.
 * ItemType, Name and Quantity are read from Data on each access, and subclasses must supply Accept
 * for the visitor.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    public abstract class AbstractInventoryItem : IInventoryItem
    {
        /// <summary>
        /// Items held inside this one; PushItem does not check for duplicates, so the same item can
        /// be added more than once.
        /// </summary>
        protected readonly IList<IInventoryItem> _containItems;

        protected AbstractInventoryItem(IInventoryItemData inventoryItemData)
        {
            Data = inventoryItemData; 
            _containItems = new List<IInventoryItem>();
        }

        /// <inheritdoc/>
        public IInventoryItemData Data { get; }

        /// <inheritdoc/>
        public EInventoryItemType ItemType => Data.ItemType;

        /// <inheritdoc/> 
        public string Name => Data.Name;

        /// <inheritdoc/> 
        public int Quantity => Data.Quantity;

        /// <inheritdoc/>
        public IEnumerable<IInventoryItem> GetContainedItems()
        {
            return _containItems;
        }

        /// <inheritdoc/>
        public virtual void PushItem(IInventoryItem item)
        {
            _containItems.Add(item);
        }

        /// <inheritdoc/>
        public virtual void PopItem(IInventoryItem item)
        {
            // Removing an item that is not held throws ArgumentException naming its data; with
            // duplicates, only the first occurrence is removed.
            if (_containItems.Contains(item))
            {
                _containItems.Remove(item);
            }
            else
            {
                throw new ArgumentException($"Error. Item name: {item.Data.Name}, type: {item.Data.ItemType}, not contains");
            }
        }

        /// <inheritdoc/>
        public abstract void Accept(IInventoryVisitor visitor);

        /// <inheritdoc/>
        public virtual void Dispose()
        {
        }
    }
}
