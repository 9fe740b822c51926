/*
 * Declares item creation for an ICharacter owner, either from an item type and string key or from
 * existing IInventoryItemData.
 */
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryItemFactory
    {
        IInventoryItem CreateItem(ICharacter owner, EInventoryItemType inventoryItemType, string key);
        IInventoryItem CreateItem(ICharacter owner, IInventoryItemData inventoryItemData);
    }
}
