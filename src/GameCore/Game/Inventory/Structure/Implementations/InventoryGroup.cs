/*
 * Keeps a typed list of inventory items and raises events when items are added, removed or change
 * quantity. PushItem and PopItem are the only methods that change the list, and RemoveAll pops
 * every item through PopItem. A visitor passed to Accept is remembered so that RemoveAll can reset
 * it. MaxItemsCount is stored but not checked here; the items collector compares it with
 * ItemsCount itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    public class InventoryGroup : Interfaces.IInventoryGroup
    {
        public event Action<Interfaces.IInventoryItem> OnAddItem;

        public event Action<Interfaces.IInventoryItem> OnRemoveItem;

        public event Action<Interfaces.IInventoryItem> OnChangeQuantity;

        public int ItemsCount => _containsItems.Count;

        public int MaxItemsCount { get; private set; }

        public Enums.EInventoryGroupType GroupType { get; private set; }

        private readonly IList<Interfaces.IInventoryItem> _containsItems;

        private Interfaces.IInventoryVisitor _visitor;

        public InventoryGroup(Enums.EInventoryGroupType groupType, int maxItemsCount)
        {
            _containsItems = new List<Interfaces.IInventoryItem>();
            GroupType = groupType;
            MaxItemsCount = maxItemsCount;
        }

        public IEnumerable<Interfaces.IInventoryItem> GetContainsItems()
        {
            return _containsItems;
        }

        public Interfaces.IInventoryItem GetFirstItem(string name)
        {
            return _containsItems.FirstOrDefault(i => i.Name == name);
        }

        /// <summary>
        /// A null item is ignored and raises no OnAddItem. Nothing checks for duplicates, so the
        /// same item can be pushed twice.
        /// </summary>
        public void PushItem(Interfaces.IInventoryItem item)
        {
            if (item == null)
            {
                return;
            }

            _containsItems.Add(item);

            OnAddItem?.Invoke(item);
        }

        public void PopItem(Interfaces.IInventoryItem item)
        {
            if (item == null)
            {
                return;
            }

            // The item is disposed before it leaves the list, so OnRemoveItem handlers receive an
            // item that is already disposed.
            item.Dispose();

            _containsItems.Remove(item);

            OnRemoveItem?.Invoke(item);
        }

        public void RemoveAll()
        {
            _visitor?.Reset();

            // The loop walks an array copy because PopItem removes items from the list being
            // iterated.
            foreach (var itemInventory in _containsItems.ToArray())
            {
                PopItem(itemInventory);
            }
        }

        public void Accept(Interfaces.IInventoryVisitor visitor)
        {
            _visitor = visitor;

            // Reset is called first, then each item accepts the remembered visitor in list order.
            _visitor?.Reset();

            foreach (var item in _containsItems)
            {
                item.Accept(_visitor);
            }
        }

        public void ChangeItemQuantity(Interfaces.IInventoryItem item)
        {
            OnChangeQuantity?.Invoke(item);
        }

        public void Dispose()
        {
            OnAddItem = null;
            OnRemoveItem = null;
        }
    }
}
