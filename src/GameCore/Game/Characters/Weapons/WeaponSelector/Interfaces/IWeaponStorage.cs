/*
 * Holds weapons, lets one be selected by key or index, checks for or fetches a weapon by key, and
 * removes all. OnWeaponAdded carries no data, while OnWeaponChange passes a string.
 */
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponStorage : IDisposable
    {
        void AddWeapon(IWeapon weapon);
        void SelectWeapon(string weaponKey);
        void SelectWeapon(int weaponIndex);
        int WeaponCount { get; }
        bool WeaponsIsExist(string weaponKey);
        IEnumerable<IWeapon> GetWeapons();
        IWeapon GetWeapon(string weaponKey);
        void RemoveAll();
        event Action OnWeaponAdded;
        event Action<string> OnWeaponChange;
    }
}
