/*
 * Makes an armor an inventory item, adding no members of its own.
 */
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Armor.Interfaces
{
    public interface IArmor : IInventoryItem
    {
    }
}
