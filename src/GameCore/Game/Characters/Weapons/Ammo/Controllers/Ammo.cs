/*
 * Inventory item for ammo built from item data; its Accept does nothing, so inventory visitors
 * never act on it.
 */
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.Ammo.Controllers
{
    public class Ammo : AbstractInventoryItem
    {
        public Ammo(IInventoryItemData inventoryItemData) : base(inventoryItemData)
        {
        }

        public override void Accept(IInventoryVisitor visitor)
        {
        }
    }
}
