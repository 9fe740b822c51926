/*
 * A drop item holding a list of inventory items, parsed from a '#'-separated Value string and kept
 * in step with it. A local character takes one entry at a time into the weapons, armor or backpack
 * section of their inventory, if there is room. A successful take removes the entry locally and
 * reports it to the mediator, whose OnRemoveInnerItem event DropItemSyncManager forwards to other
 * clients. AddInnerItem and RemoveInnerItem change the list directly, skip duplicates or unknown
 * entries, rebuild Value and raise OnItemChange.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.DropItems.Items.Implementations
{
    public class BackpackDropItem : BaseDropItem
    {
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IList<IInventoryItemData> _inventoryItems;


        public BackpackDropItem(EDropItemType itemType, string value, IInventoryItemFactory inventoryItemFactory) : base(itemType)
        {
            _inventoryItemFactory = inventoryItemFactory;

            // Each '#'-separated piece becomes one InventoryItemData; Value keeps the string as
            // given.
            _inventoryItems = value.Split('#').Select(s => new InventoryItemData(s)).ToList<IInventoryItemData>();
            Value = value;
        }

        public override int Count => _inventoryItems.Count;


        public override IEnumerable<IInventoryItemData> GetItems()
        {
            return _inventoryItems;
        }

        public override void Take(ICharacter character, IInventoryItemData inventoryItemData)
        {
            // Remote characters, and entries not held by this item, are ignored.
            if (!character.IsLocal || !_inventoryItems.Contains(inventoryItemData))
            {
                return;
            }

            var inventoryItem = _inventoryItemFactory.CreateItem(character, inventoryItemData);

            switch (inventoryItem.ItemType)
            {
                case EInventoryItemType.Weapon:
                    // A weapon is taken only into a free slot, and only if no weapon with the same
                    // name is already held.
                    if (character.Inventory.Weapons.ItemsCount < character.Inventory.Weapons.MaxItemsCount && character.Inventory.Weapons.GetFirstItem(inventoryItem.Name) == null)
                    {
                        character.Inventory.Weapons.PushItem(inventoryItem);
                        // Removed locally first, then reported through the mediator. When the
                        // section is full nothing changes and the entry stays here.
                        RemoveInnerItem(inventoryItemData);
                        _dropItemMediator.RemoveInnerItem(this, inventoryItemData);
                    }
                    break;
                case EInventoryItemType.Armor:
                    if (character.Inventory.Armor.ItemsCount < character.Inventory.Armor.MaxItemsCount)
                    {
                        character.Inventory.Armor.PushItem(inventoryItem);
                        RemoveInnerItem(inventoryItemData);
                        _dropItemMediator.RemoveInnerItem(this, inventoryItemData);
                    }
                    break;
                default:
                    if (character.Inventory.Backpack.ItemsCount < character.Inventory.Backpack.MaxItemsCount)
                    {
                        character.Inventory.Backpack.PushItem(inventoryItem);
                        RemoveInnerItem(inventoryItemData);
                        _dropItemMediator.RemoveInnerItem(this, inventoryItemData);
                    }
                    break;
            }
        }

        public override void AddInnerItem(IInventoryItemData inventoryItemData)
        {
            if (_inventoryItems.Contains(inventoryItemData))
            {
                return;
            }

            _inventoryItems.Add(inventoryItemData);
            // Value is rebuilt from the list so the room-property text written by
            // DropItemSyncManager matches the current contents.
            Value = string.Join('#'.ToString(), _inventoryItems.Select(i => i.Serialize()));
            RaiseOnItemChange(this);
        }

        /// <summary>
        /// Does not call the mediator, so a removal applied here from a network event by
        /// DropItemSyncManager is not sent back out.
        /// </summary>
        public override void RemoveInnerItem(IInventoryItemData inventoryItemData)
        {
            if (!_inventoryItems.Contains(inventoryItemData))
            {
                return;
            }

            _inventoryItems.Remove(inventoryItemData);
            Value = string.Join('#'.ToString(), _inventoryItems.Select(i => i.Serialize()));
            RaiseOnItemChange(this);
        }
    }
}
