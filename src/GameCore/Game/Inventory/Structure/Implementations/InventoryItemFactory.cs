/*
 * Turns an item type and key into a live inventory item by passing the request to the weapon,
 * ammo, aid kit or armor factory. The overload that takes saved item data first builds a fresh
 * item from its type and name. It then shifts that item's quantity to match the saved value.
 */
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Armor.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    public class InventoryItemFactory : IInventoryItemFactory
    {
        private readonly IWeaponFactory _weaponFactory;

        private readonly IAmmoFactory _ammoFactory;

        private readonly IAidKitsFactory _aidKitsFactory;

        private readonly IArmorFactory _armorFactory;

        public InventoryItemFactory(IWeaponFactory weaponFactory, IAmmoFactory ammoFactory,
            IAidKitsFactory aidKitsFactory, IArmorFactory armorFactory)
        {
            _weaponFactory = weaponFactory;
            _ammoFactory = ammoFactory;
            _aidKitsFactory = aidKitsFactory;
            _armorFactory = armorFactory;
        }

        public IInventoryItem CreateItem(ICharacter owner, EInventoryItemType inventoryItemType, string key)
        {
            // Only weapons receive the owner; the other three factories build an item from the key
            // alone. Any other type value throws ArgumentException.
            if (inventoryItemType == EInventoryItemType.Weapon)
            {
                return _weaponFactory.CreateWeapon(key, owner);
            }

            if (inventoryItemType == EInventoryItemType.Ammo)
            {
                return _ammoFactory.CreateAmmo(key);
            }

            if (inventoryItemType == EInventoryItemType.AidKit)
            {
                return _aidKitsFactory.CreateAidKit(key);
            }

            if (inventoryItemType == EInventoryItemType.Armor)
            {
                return _armorFactory.CreateArmor(key);
            }

            throw new System.ArgumentException("Error argument - " + inventoryItemType);
        }

        public IInventoryItem CreateItem(ICharacter owner, IInventoryItemData inventoryItemData)
        {
            IInventoryItem item = CreateItem(owner, inventoryItemData.ItemType, inventoryItemData.Name);

            // The quantity is adjusted by the difference rather than set directly. A new item
            // holding 10, restored from data holding 25, gets ChangeQuantity(15) and ends at 25.
            // With InventoryItemData the result is clamped at zero.
            item.Data.ChangeQuantity(inventoryItemData.Quantity - item.Quantity);

            return item;
        }
    }
}
