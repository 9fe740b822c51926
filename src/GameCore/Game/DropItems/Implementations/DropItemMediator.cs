/*
 * Keeps registered drop items and relays changes to them and to their contents to subscribers
 * through events. Items are kept in registration order without duplicates. DestroyAll destroys and
 * clears the items, and Dispose removes all event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Implementations {
    public class DropItemMediator : IDropItemMediator, IDisposable {
        public event Action OnItemsCreated;
        public event Action<IDropItem> OnRemoveItem;

        public event Action<IDropItem, IInventoryItemData> OnAddInnerItem;
        public event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;

        private readonly IList<IDropItem> _dropItems;

        public DropItemMediator() {
            _dropItems = new List<IDropItem>();
        }

        public int Count {
            get {
                return _dropItems.Count;
            }
        }

        /// <summary>
        /// A duplicate is ignored silently and raises no event.
        /// </summary>
        public void Register(IDropItem dropItem) {
            if (!_dropItems.Contains(dropItem)) _dropItems.Add(dropItem);
        }

        /// <summary>
        /// OnRemoveItem fires only when the item was present, so unregistering twice raises it
        /// once.
        /// </summary>
        public void UnRegister(IDropItem dropItem) {
            if (_dropItems.Contains(dropItem)) {
                _dropItems.Remove(dropItem);
                OnRemoveItem?.Invoke(dropItem);
            }
        }

        /// <summary>
        /// AddInnerItem and RemoveInnerItem only relay the change to subscribers and leave the item
        /// list untouched.
        /// </summary>
        public void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData) {
            OnAddInnerItem?.Invoke(dropItem, itemData);
        }

        public void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData) {
            OnRemoveInnerItem?.Invoke(dropItem, itemData);
        }

        public int GetCountByType(EDropItemType dropItemType) {
            return _dropItems.Count(d => d.ItemType == dropItemType);
        }

        /// <summary>
        /// Unity's Vector3 equality allows only a tiny tolerance, so the position must match almost
        /// exactly. The first match in registration order is returned, or null if there is none.
        /// </summary>
        public IDropItem GetDropItemByPosition(Vector3 position) {
            return _dropItems.FirstOrDefault(i => i.Position == position);
        }

        /// <summary>
        /// Returns the live list, so registering or unregistering while enumerating it throws.
        /// </summary>
        public IEnumerable<IDropItem> GetDropItems() {
            return _dropItems;
        }

        public void RaiseOnItemsCreated() {
            OnItemsCreated?.Invoke();
        }

        /// <summary>
        /// Clears the list directly, so OnRemoveItem is not raised for these items.
        /// </summary>
        public void DestroyAll() {
            foreach (var item in _dropItems) {
                if (item == null) {
                    continue;
                }
                item.Destroy();
            }

            _dropItems.Clear();
        }

        public void Dispose() {
            OnItemsCreated = null;
            OnRemoveItem = null;
            OnAddInnerItem = null;
            OnRemoveInnerItem = null;
        }
    }
}
