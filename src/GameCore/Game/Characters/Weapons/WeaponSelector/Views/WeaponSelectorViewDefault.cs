/*
 * Weapon bar view built from parallel arrays of buttons, icons, selection marks, bullet texts and
 * fill images, and driven through a binder. BinderInitialize subscribes the handlers and sends
 * button clicks back as SelectWeaponFromView or DefaultWeaponButtonPress. InitializeView sizes
 * _weapons to _weaponButtons and must run before the slot handlers. _weaponIcons and
 * _selectedImages are indexed by that same slot number, so each needs at least as many entries as
 * there are buttons. A selected slot is marked by enabling its selected image, and there is also a
 * separate text for the current weapon's bullet count.
 */
using System;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Views
{
    public class WeaponSelectorViewDefault : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        /// <summary>
        /// The slot count comes from this array; click handlers are created for exactly these
        /// buttons.
        /// </summary>
        [SerializeField] private Button[] _weaponButtons;
        [SerializeField] private Image[] _weaponIcons;
        [SerializeField] private Image[] _selectedImages;
        [SerializeField] private Text[] _bulletCountTexts;
        [SerializeField] private Image[] _fillImages;
        [SerializeField] private Text _currentWeaponBulletCountText;
        [SerializeField] private Button _defaultWeaponButton;
        [SerializeField] private GameObject _defaultWeaponSelected;

        /// <summary>
        /// Weapon per slot, null for an empty one, created by InitializeView; any slot event or
        /// click before that has no array to use.
        /// </summary>
        private IWeapon[] _weapons;
        private IBinder<EWeaponSelectorLogicUnit> _binder;

        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EWeaponSelectorLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.AddWeapon, AddWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.RemoveWeapon, RemoveWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, SetCurrentWeaponBulletCount);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, SetWeaponBulletStrings);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, SetWeaponsMagazineFullnessValues);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeapon, SelectWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, SetDefaultWeaponSelectState);

            _defaultWeaponButton.onClick.AddListener(() => _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress));
            for (int i = 0; i < _weaponButtons.Length; i++)
            {
                // Per-iteration copy so each listener keeps its own slot index.
                int index = i;
                _weaponButtons[i].onClick.AddListener(() =>
                {
                    // A click on an empty slot is ignored; a filled slot sends its weapon object
                    // to the logic.
                    if (_weapons[index] != null)
                    {
                        _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, _weapons[index]);
                    }
                });
            }
        }

        private void InitializeView(object someObject)
        {
            // Rebuilds the slots at the button count and clears each one, dropping earlier weapons
            // and selection marks.
            _weapons = new IWeapon[_weaponButtons.Length];

            for (int i = 0; i < _weapons.Length; i++)
            {
                SetSlot(i, null);
            }
        }

        private void AddWeapon(object someObject)
        {
            // The first null slot takes the weapon; with no free slot, IndexOf gives -1 and
            // nothing changes. Example: [A, B, null, null] places it at index 2.
            int index = Array.IndexOf(_weapons, null);
            if (index >= 0)
            {
                SetSlot(index, someObject as IWeapon);
            }
        }

        private void RemoveWeapon(object someObject)
        {
            // Matches by weapon Name, so a different object with the same name clears that slot;
            // only the first match is cleared.
            int index = Array.FindIndex(_weapons, w => w != null && w.Name == ((IWeapon) someObject).Name);
            if (index >= 0)
            {
                SetSlot(index, null);
            }
        }

        private void SetSlot(int index, IWeapon weapon)
        {
            _weapons[index] = weapon;
            _weaponIcons[index].sprite = weapon?.WeaponData.WeaponIcon;
            // The icon image is enabled only while the slot holds a weapon.
            _weaponIcons[index].enabled = weapon != null;
            // Every slot that changes loses its selection mark; a later SelectWeapon call is
            // needed to show it again.
            _selectedImages[index].enabled = false;
        }

        private void SetCurrentWeaponBulletCount(object someObject)
        {
            // The payload must be a string; this text is for the current weapon and is separate
            // from the per-slot bullet texts.
            _currentWeaponBulletCountText.text = (string) someObject;
        }

        private void SetWeaponBulletStrings(object someObject)
        {
            string[] bulletStrings = (string[]) someObject;

            // Bounded by both lengths, so a shorter or longer string array never indexes past
            // either array.
            for (int i = 0; i < _bulletCountTexts.Length && i < bulletStrings.Length; i++)
            {
                _bulletCountTexts[i].text = bulletStrings[i];
            }
        }

        private void SetWeaponsMagazineFullnessValues(object someObject)
        {
            float[] fullnessValues = (float[]) someObject;

            for (int i = 0; i < _fillImages.Length && i < fullnessValues.Length; i++)
            {
                // Only the fill amount is set here; this view has no progress bar or reload state
                // to toggle.
                _fillImages[i].fillAmount = fullnessValues[i];
            }
        }

        private void SelectWeapon(object someObject)
        {
            for (int i = 0; i < _weapons.Length; i++)
            {
                // Reference match: only the slot holding that exact weapon object shows its mark,
                // and a null or unknown payload clears every mark.
                _selectedImages[i].enabled = _weapons[i] != null && _weapons[i] == someObject;
            }
        }

        private void SetDefaultWeaponSelectState(object someObject)
        {
            _defaultWeaponSelected.SetActive((bool) someObject);
        }

        public void OnDestroy()
        {
            // Null-conditional because destruction can come before BinderInitialize.
            _binder?.Dispose();
        }
    }
}
