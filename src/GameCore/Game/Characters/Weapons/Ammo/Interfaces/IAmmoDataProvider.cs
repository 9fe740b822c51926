/*
 * Loads ammo data from a JSON path and serves it as inventory item data by key, as a full list, or
 * as a random key.
 */
using System.Collections.Generic;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.Ammo.Interfaces
{
    public interface IAmmoDataProvider
    {
        void LoadData(string ammoJsonPath);
        IInventoryItemData GetAmmoData(string ammoKey);
        IEnumerable<IInventoryItemData> GetAllAmmoData();
        string GetRandomAmmoKey();
    }
}
