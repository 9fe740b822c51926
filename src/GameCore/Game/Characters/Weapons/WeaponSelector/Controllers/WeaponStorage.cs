/*
 * Holds a character's weapon objects in insertion order, shows only the selected one and reports
 * it to the weapons container. Adding a new weapon selects it immediately and raises
 * OnWeaponAdded. Every selection raises OnWeaponChange with the weapon name. Dispose disposes each
 * held weapon and drops all event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers
{
    public class WeaponStorage : IWeaponStorage, IDisposable
    {
        private readonly IWeaponsContainer _weaponsContainer;
        private readonly IList<IWeapon> _weapons;

        public event Action OnWeaponAdded;
        public event Action<string> OnWeaponChange;
        public int WeaponCount => _weapons.Count;

        public WeaponStorage(IWeaponsContainer weaponsContainer)
        {
            _weaponsContainer = weaponsContainer;
            _weapons = new List<IWeapon>();
        }
        
        /// <summary>
        /// A weapon reference already held is ignored; a new one becomes current, so the last added
        /// weapon is the one shown.
        /// </summary>
        public void AddWeapon(IWeapon weapon)
        {
            if (!_weapons.Contains(weapon))
            {
                _weapons.Add(weapon);
                SelectWeapon(weapon.WeaponData.WeaponName);
                OnWeaponAdded?.Invoke();
            }
        }

        /// <summary>
        /// Every weapon's visibility is set on each call. If several weapons share the key, each
        /// becomes current in turn and the last one wins. An unknown key hides all weapons and
        /// selects none.
        /// </summary>
        public void SelectWeapon(string weaponKey)
        {
            foreach (var weapon in _weapons)
            {
                weapon.SetVisible(weapon.WeaponData.WeaponName.Equals(weaponKey));
                if (weapon.WeaponData.WeaponName.Equals(weaponKey))
                {
                    _weaponsContainer.SetCurrentWeapon(weapon);
                    OnWeaponChange?.Invoke(weaponKey);
                }
            }
        }

        /// <summary>
        /// An index at or beyond the count is ignored. A negative index hides every weapon without
        /// selecting any.
        /// </summary>
        public void SelectWeapon(int weaponIndex)
        {
            if (weaponIndex >= _weapons.Count)
                return;

            for (int i = 0; i < _weapons.Count; i++)
            {
                _weapons[i].SetVisible(i == weaponIndex);
                if (i == weaponIndex)
                {
                    _weaponsContainer.SetCurrentWeapon(_weapons[i]);
                    OnWeaponChange?.Invoke(_weapons[i].WeaponData.WeaponName);
                }
            }
        }
        

        public bool WeaponsIsExist(string weaponKey)
        {
            return _weapons.Any(w => w.WeaponData.WeaponName == weaponKey);
        }

        public IEnumerable<IWeapon> GetWeapons()
        {
            return _weapons;
        }

        public IWeapon GetWeapon(string weaponKey)
        {
            return _weapons.FirstOrDefault(w => w.WeaponData.WeaponName == weaponKey);
        }

        /// <summary>
        /// Only empties the list: the weapons are not disposed or hidden, and no event fires.
        /// </summary>
        public void RemoveAll()
        {
            _weapons.Clear();
        }

        public void Dispose()
        {
            foreach (var weapon in _weapons)
            {
                weapon.Dispose();
            }
            OnWeaponAdded = null;
            OnWeaponChange = null;
        }
    }
}
