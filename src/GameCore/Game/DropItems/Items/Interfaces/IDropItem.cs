/*
 * Declares a drop item at a position, with a type, a value and a count. It holds inventory item
 * data that can be listed, added, removed, or taken by a character. OnItemChange passes the item
 * itself, while OnItemDestroy passes nothing.
 */
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using MVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.DropItems.Items.Interfaces
{
    public interface IDropItem : ILogic<EDropItemLogicUnit>, IDisposable
    {
        event Action<IDropItem> OnItemChange;
        event Action OnItemDestroy;

        EDropItemType ItemType { get; }
        Vector3 Position { get; }
        string Value { get; }
        int Count { get; }

        void SetPosition(Vector3 position);
        void SetIcon(Sprite icon);
        /// <summary>
        /// Gives the item its mediator. The mediator's AddInnerItem and RemoveInnerItem take the
        /// item plus the data, mirroring this item's own methods.
        /// </summary>
        void Build(IDropItemMediator dropItemMediator);
        IEnumerable<IInventoryItemData> GetItems();
        void Take(ICharacter character, IInventoryItemData inventoryItemData);
        void AddInnerItem(IInventoryItemData inventoryItemData);
        void RemoveInnerItem(IInventoryItemData inventoryItemData);
        void Destroy();
    }
}
