/*
 * Declares the weapon group of the inventory window, initialized with an IInventory. It then
 * receives added and removed inventory items and Update calls. A thrown weapon is reported as an
 * IWeapon through the callback set by SetOnThrowWeapon.
 */
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryGroupWeaponWindowLogic : ILogic<EInventoryGroupWeaponWindowLogicUnit>
    {
        void Initialize(IInventory inventory);
        void Add(IInventoryItem weapon);
        void Remove(IInventoryItem weapon);
        void SetOnThrowWeapon(Action<IWeapon> onThrow);
        void Update();
    }
}
