/*
 * Represents armor as an inventory item; the constructor hands its item data to the shared
 * inventory item base, and the type is exposed as IArmor.
 */
using GameCore.Game.Characters.Armor.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Armor.Controllers
{
    public class Armor : AbstractInventoryItem, IArmor
    {
        public Armor(IInventoryItemData inventoryItemData) : base(inventoryItemData)
        {

        }

        public override void Accept(IInventoryVisitor visitor)
        {
        }
    }
}
