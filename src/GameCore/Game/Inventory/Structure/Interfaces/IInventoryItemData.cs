/*
 * Declares the data behind an item: name, Unity Sprite icon, type, a quantity changed by an int
 * amount, and a string form from Serialize.
 */
using GameCore.Game.Inventory.Structure.Enums;
using UnityEngine;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryItemData
    {
        string Name { get; }
        Sprite Icon { get; }
        EInventoryItemType ItemType { get; }
        int Quantity { get; }
        void ChangeQuantity(int amount);
        string Serialize();
    }
}
