/*
 * Creates an ammo inventory item from a string key.
 */
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.Ammo.Interfaces
{
    public interface IAmmoFactory
    {
        IInventoryItem CreateAmmo(string key);
    }
}
