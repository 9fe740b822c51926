/*
 * Keeps the registry of drop items and their inner inventory items. It gives counts overall and by
 * type, lookup by position, enumeration and bulk destruction. UnRegister and the inner add and
 * remove calls pair by name with OnRemoveItem, OnAddInnerItem and OnRemoveInnerItem. Registering
 * has no matching event.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Interfaces
{
    public interface IDropItemMediator : IDisposable
    {
        void Register(IDropItem dropItem);
        void UnRegister(IDropItem dropItem);
        void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData);
        void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData);
        int Count { get; }
        int GetCountByType(EDropItemType dropItemType);
        IDropItem GetDropItemByPosition(Vector3 position);
        IEnumerable<IDropItem> GetDropItems();
        /// <summary>
        /// Fires OnItemsCreated on demand, since no other member here is tied to that event.
        /// </summary>
        void RaiseOnItemsCreated();
        void DestroyAll();

        event Action OnItemsCreated;
        event Action<IDropItem> OnRemoveItem;
        event Action<IDropItem, IInventoryItemData> OnAddInnerItem;
        event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;
    }
}
