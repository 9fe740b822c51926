/*
 * Keeps a fixed-size list of weapon slots in step with the player's weapon inventory, and sends
 * the selected weapon, bullet-count text and magazine fill to a view through a binder.
 * BinderInitialize has to run before Initialize, because Initialize raises InitializeView on
 * _binder and then subscribes to inventory and weapons-container events. Inventory add and remove
 * events rebuild the slots through a visitor. A current-weapon change moves the single bullet
 * subscription to the new magazine. View actions come back through the binder listeners registered
 * in BinderInitialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.Characters.Weapons.WeaponSelector.Enums;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers
{
    public class WeaponSelector : IWeaponSelector, ILogic<EWeaponSelectorLogicUnit>, IDisposable
    {
        /// <summary>
        /// The same visitor is reused on every add and remove: Accept fills it from the inventory,
        /// and GetWeapons then reads the result.
        /// </summary>
        private readonly GetWeaponsVisitor _getWeaponsVisitor;
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IWeaponDefaultSelector _weaponDefaultSelector;
        
        private int _currentWeaponTotalBulletCount;

        private IPlayer _player;

        /// <summary>
        /// One entry per inventory slot, with null marking a free slot. The bullet-string and fill
        /// arrays sent to the view are built in the same slot order.
        /// </summary>
        private IList<IWeapon> _weapons;

        /// <summary>
        /// The current weapon's magazine, whose OnChangeBullet is subscribed. It is swapped in
        /// SetCurrentMagazine and unsubscribed in Dispose.
        /// </summary>
        private IWeaponMagazine _weaponMagazine;
        public WeaponSelector(IWeaponDataProvider dataProvider, IWeaponDefaultSelector weaponDefaultSelector)
        {
            _weaponDataProvider = dataProvider;
            _weaponDefaultSelector = weaponDefaultSelector;
            _getWeaponsVisitor = new GetWeaponsVisitor();
        }

        private IBinder<EWeaponSelectorLogicUnit> _binder;
        /// <summary>
        /// Registers the view-to-logic callbacks; _binder must be set before Initialize or any
        /// update method runs.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        { 
            _binder = binder; 
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeaponFromView, SelectWeaponFromView); 
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress, DefaultWeaponButtonPress); 
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
            _player.Inventory.Weapons.OnAddItem += OnAddedWeapon;
            _player.Inventory.Weapons.OnRemoveItem += OnRemoveWeapon;
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.InitializeView);
            _weapons = new List<IWeapon>();
            // Pre-fills the list with nulls so every slot exists. With MaxItemsCount 4 it starts
            // as [null,null,null,null], and IndexOf(null) in OnAddedWeapon then finds the first
            // free slot.
            for (int i = 0; i < player.Inventory.Weapons.MaxItemsCount; i++)
            {
                _weapons.Add(null);
            }

            _player.WeaponsContainer.OnChangeCurrentWeapon += OnChangeCurrentWeapon;
        }

        /// <summary>
        /// The container reports a change only by key, so the magazine is read from its
        /// CurrentWeapon.
        /// </summary>
        private void OnChangeCurrentWeapon(string weaponKey)
        {
            UpdateDefaultWeaponState(weaponKey);
            SetCurrentMagazine(_player.WeaponsContainer.CurrentWeapon.WeaponMagazine);
        }
        private void SetCurrentMagazine(IWeaponMagazine weaponMagazine)
        {
            // Detaches from the previous magazine first, so that only the current magazine drives
            // SetCurrentWeaponBulletCount.
            if (_weaponMagazine != null)
            {
                _weaponMagazine.OnChangeBullet -= OnChangeBulletCurrentMagazine;
            }
            
            // The field is assigned even when the new magazine is null. In that case no bullet
            // count is sent, but the slot strings are still refreshed below.
            if ((_weaponMagazine = weaponMagazine) != null)
            {
                _weaponMagazine.OnChangeBullet += OnChangeBulletCurrentMagazine;
                
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, GetWeaponString(_weaponMagazine));
                UpdateWeaponsMagazineFullnessValues();
            }

            UpdateWeaponBulletStrings();
        }
        private void OnChangeBulletCurrentMagazine()
        {
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, GetWeaponString(_weaponMagazine));
            UpdateWeaponsMagazineFullnessValues();
        }

        private void DefaultWeaponButtonPress(object someObject)
        {
            _weaponDefaultSelector.Select();
        }

        private void OnAddedWeapon(IInventoryItem item)
        {
            // Inventory events fire for every item type; only weapons affect the slots.
            if(item.ItemType != EInventoryItemType.Weapon)
                return;
            
            _player.Inventory.Weapons.Accept(_getWeaponsVisitor);
            var actualWeapons = _getWeaponsVisitor.GetWeapons();

            // Each inventory weapon not yet in a slot goes into the first null slot. This throws
            // when there are more weapons than MaxItemsCount slots.
            foreach (var weapon in actualWeapons)
            {
                if(_weapons.Contains(weapon))
                    continue;

                var nullIndex = _weapons.IndexOf(null);
                if(nullIndex == -1)
                    throw new Exception("Error. No free slots in _weapons");
                
                _weapons[nullIndex] = weapon;

                // Auto-selects the newly placed weapon only when no weapon or the default weapon
                // is current, so picking up a weapon does not replace one the player chose.
                if(_player.WeaponsContainer.CurrentWeapon == null || _player.WeaponsContainer.CurrentWeapon == _player.WeaponsContainer.DefaultWeapon)
                    SelectWeapon(nullIndex);
            }

            _binder.InvokeEvent(EWeaponSelectorLogicUnit.AddWeapon, item);
            
            // Hooks magazine changes of the slotted weapons whose Name matches the added item, so
            // that their slot strings refresh when ammo or loaded bullets change.
            foreach (var weapon in _weapons)
            {
                if(weapon == null)
                    continue;
                    
                if(weapon.Name != item.Name)
                    continue;
                    
                weapon.WeaponMagazine.OnChangeAmmo += UpdateWeaponBulletStrings;
                weapon.WeaponMagazine.OnChangeBullet += UpdateWeaponBulletStrings;
            }
            
            UpdateWeaponBulletStrings();
            UpdateWeaponsMagazineFullnessValues();
        }
        private void OnRemoveWeapon(IInventoryItem item)
        {
            if(item.ItemType != EInventoryItemType.Weapon)
                return;
            
            _player.Inventory.Weapons.Accept(_getWeaponsVisitor);
            var actualWeapons = _getWeaponsVisitor.GetWeapons();
            // Iterates a copy because slots are overwritten inside the loop. Any slotted weapon no
            // longer returned by the inventory is cleared to null.
            foreach (var weapon in _weapons.ToList())
            {
                if(actualWeapons.Contains(weapon))
                    continue;

                var index = _weapons.IndexOf(weapon);
                _weapons[index] = null;
            }
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.RemoveWeapon, item);
            
            foreach (var weapon in _weapons)
            {
                if(weapon == null)
                    continue;
                    
                if(weapon.Name != item.Name)
                    continue;
                    
                weapon.WeaponMagazine.OnChangeAmmo -= UpdateWeaponBulletStrings;
                weapon.WeaponMagazine.OnChangeBullet -= UpdateWeaponBulletStrings;
            }
            
            // When the current weapon is no longer in any slot, the container falls back to its
            // default weapon and the view shows "0/0".
            if(!_weapons.Contains(_player.WeaponsContainer.CurrentWeapon))
            {
                _player.WeaponsContainer.SetCurrentWeapon(_player.WeaponsContainer.DefaultWeapon);
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, "0/0");
                UpdateWeaponsMagazineFullnessValues();
            }

            // Selects the weapon in the first non-null slot after a removal.
            var newWeaponIndex = _weapons.IndexOf(_weapons.FirstOrDefault(w=>w != null));
            SelectWeapon(newWeaponIndex);

            UpdateWeaponBulletStrings();
            UpdateWeaponsMagazineFullnessValues();
        }

        /// <summary>
        /// Empty slots are ignored; index must be within 0 and the slot count minus one.
        /// </summary>
        public void SelectWeapon(int index)
        {
            if (_weapons[index] != null)
            {
                _player.WeaponsContainer.SetCurrentWeapon(_weapons[index]);
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, _weapons[index]);
                UpdateWeaponsMagazineFullnessValues();
            }
        }

        /// <summary>
        /// The null-conditional on _weapons makes this a no-op before Initialize; unknown keys do
        /// nothing.
        /// </summary>
        public void SelectWeapon(string weaponKey)
        {
            var weapon = _weapons?.FirstOrDefault(w=>w != null && w.Name == weaponKey);
            if (weapon != null)
            {
                _player.WeaponsContainer.SetCurrentWeapon(weapon);
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, weapon);
                UpdateWeaponsMagazineFullnessValues();
            }
        }

        /// <summary>
        /// Pressing the slot of a weapon that is not current selects it by name; pressing the
        /// current weapon's slot reloads its magazine instead.
        /// </summary>
        private void SelectWeaponFromView(object someObject)
        {
            var weapon = (IWeapon) someObject;
            if (_player.WeaponsContainer.CurrentWeapon != weapon)
            {
                SelectWeapon(weapon.Name);
                return;
            }
            
            weapon?.WeaponMagazine.Reload();
        }

        /// <summary>
        /// One string per slot, with an empty string for empty slots, sent as a single array.
        /// </summary>
        private void UpdateWeaponBulletStrings()
        {
            var weaponStrings = _weapons.Select(GetWeaponString).ToArray();
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, weaponStrings);
        }

        private string GetWeaponString(IWeapon weapon)
        {
            if (weapon == null)
                return string.Empty;

            return GetWeaponString(weapon.WeaponMagazine);
        }
        
        private string GetWeaponString(IWeaponMagazine weaponMagazine)
        {
            // Totals above 9999 are shown as "∞". For example, BulletCount 12 with
            // TotalBulletCount 90 gives "12/90", and with 10000 gives "12/∞".
            var bulletTotalCount = weaponMagazine.TotalBulletCount > 9999? "∞": weaponMagazine.TotalBulletCount.ToString();
            return $"{weaponMagazine.BulletCount}/{bulletTotalCount}";
        }

        /// <summary>
        /// Re-sends the full state (selection, default-button state, fill values and strings), for
        /// example when the view is shown again.
        /// </summary>
        public void UpdateView()
        {
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, _player.WeaponsContainer.CurrentWeapon);
            UpdateDefaultWeaponState(_player.WeaponsContainer.CurrentWeapon?.Name);
            UpdateWeaponsMagazineFullnessValues();
            UpdateWeaponBulletStrings();
        }
        private void UpdateDefaultWeaponState(string weaponKey)
        {
            // The default-button state is true only when the key equals the default weapon's Name;
            // this requires DefaultWeapon to be non-null.
            if (weaponKey == _player.WeaponsContainer.DefaultWeapon.Name)
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, true);
            }
            else
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, false);
            }
        }
        private void UpdateWeaponsMagazineFullnessValues()
        {
            var magazineFullnessValues = _weapons.Select(GetWeaponMagazineFullnessValue).ToArray();
            _binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, magazineFullnessValues);
        }

        /// <summary>
        /// Fill is BulletCount divided by BulletCountInMagazine, so 15 of 30 gives 0.5. Empty slots
        /// and weapons without a magazine give 0.
        /// </summary>
        private float GetWeaponMagazineFullnessValue(IWeapon weapon)
        {
            if (weapon != null && weapon.WeaponMagazine != null)
            {
                return (float)weapon.WeaponMagazine.BulletCount / weapon.WeaponMagazine.BulletCountInMagazine;
            }
            return 0;
        }

        public void Dispose()
        {
            if (_weaponMagazine != null)
            {
                _weaponMagazine.OnChangeBullet -= OnChangeBulletCurrentMagazine;
            }
        }
    }
}
