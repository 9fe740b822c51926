/*
 * Loads weapon data from a JSON path and returns WeaponData by key, all entries, or a random key.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Weapons.Data;

namespace GameCore.Game.Characters.Weapons.Weapon.Interfaces
{
    public interface IWeaponDataProvider
    {
        void LoadData(string weaponJsonPath);
        WeaponData GetWeaponData(string weaponKey);
        IEnumerable<WeaponData> GetAllWeaponDatas();
        string GetRandomWeaponKey();
    }
}
