/*
 * Weapon bar view that shows one slot element per weapon and talks to its logic only through a
 * binder. BinderInitialize subscribes each handler to its logic-unit key and wires the slot
 * buttons and the default-weapon button back to the binder. InitializeView must run before any
 * other handler or slot click, because it creates _weapons sized to _elements. Weapons go into the
 * first empty slot and leave by name, and every change passes through SetSlot so that _weapons[i]
 * and element i stay in step. Selection enlarges the matching slot, and OnDestroy disposes the
 * binder.
 */
using System;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Views
{
    public class WeaponSelectorViewAlternate : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        /// <summary>
        /// Scale of the selected slot only; SetSlot and SelectWeapon put every other slot back to
        /// Vector3.one.
        /// </summary>
        private static readonly Vector3 SelectedScale = new Vector3(1.2f, 1.2f, 1.2f);

        [SerializeField] private WeaponSelectorAlternateElement[] _elements;
        [SerializeField] private Button _defaultWeaponButton;
        [SerializeField] private GameObject _defaultWeaponSelected;

        /// <summary>
        /// Weapon per slot, index-aligned with _elements, where null marks an empty slot; it stays
        /// null until InitializeView creates it.
        /// </summary>
        private IWeapon[] _weapons;
        private IBinder<EWeaponSelectorLogicUnit> _binder;

        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EWeaponSelectorLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.AddWeapon, AddWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.RemoveWeapon, RemoveWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, SetWeaponBulletStrings);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, SetWeaponsMagazineFullnessValues);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeapon, SelectWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, SetDefaultWeaponSelectState);

            _defaultWeaponButton.onClick.AddListener(() => _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress));
            for (int i = 0; i < _elements.Length; i++)
            {
                // Per-iteration copy so each click handler keeps its own slot index rather than
                // the loop's final value of i.
                int index = i;
                _elements[i].SelectButton.onClick.AddListener(() =>
                {
                    // A click on an empty slot sends nothing; a filled slot reports its weapon
                    // object through SelectWeaponFromView.
                    if (_weapons[index] != null)
                    {
                        _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, _weapons[index]);
                    }
                });
            }
        }

        private void InitializeView(object someObject)
        {
            // Rebuilds the array at the element count and empties every slot, dropping any weapons
            // added earlier.
            _weapons = new IWeapon[_elements.Length];

            for (int i = 0; i < _weapons.Length; i++)
            {
                SetSlot(i, null);
            }
        }

        private void AddWeapon(object someObject)
        {
            // The first null slot takes the weapon; when every slot is full, IndexOf returns -1
            // and the weapon is not shown. Example: slots [A, null, B] put the new weapon at index
            // 1.
            int index = Array.IndexOf(_weapons, null);
            if (index >= 0)
            {
                // The as-cast turns a payload that is not an IWeapon into null, which leaves the
                // chosen slot empty.
                SetSlot(index, someObject as IWeapon);
            }
        }

        private void RemoveWeapon(object someObject)
        {
            // Matches by Name, not by reference, and clears only the first matching slot; a name
            // found in no slot changes nothing.
            int index = Array.FindIndex(_weapons, w => w != null && w.Name == ((IWeapon) someObject).Name);
            if (index >= 0)
            {
                SetSlot(index, null);
            }
        }

        private void SetSlot(int index, IWeapon weapon)
        {
            WeaponSelectorAlternateElement element = _elements[index];

            _weapons[index] = weapon;
            // Null-conditional access lets an empty slot clear its key and icon instead of
            // failing.
            element.WeaponKey = weapon?.Name;
            element.WeaponIcon.sprite = weapon?.WeaponData.WeaponIcon;
            element.WeaponArea.SetActive(weapon != null);
            element.NoWeaponImage.enabled = weapon == null;
            // Resets any selection scale, so a slot that was just filled or cleared never keeps
            // the enlarged look.
            element.Transform.localScale = Vector3.one;
        }

        private void SetWeaponBulletStrings(object someObject)
        {
            string[] bulletStrings = (string[]) someObject;

            // Stops at the shorter of the two arrays, so surplus strings are ignored and surplus
            // elements keep their old text.
            for (int i = 0; i < _elements.Length && i < bulletStrings.Length; i++)
            {
                _elements[i].BulletCountText.text = bulletStrings[i];
            }
        }

        private void SetWeaponsMagazineFullnessValues(object someObject)
        {
            float[] fullnessValues = (float[]) someObject;

            for (int i = 0; i < _elements.Length && i < fullnessValues.Length; i++)
            {
                // A filled slot whose fullness is at or below zero shows the reload area; an empty
                // slot hides both its progress bar and its reload area, whatever its value.
                bool isEmpty = _weapons[i] != null && fullnessValues[i] <= 0f;

                _elements[i].FillImage.fillAmount = fullnessValues[i];
                _elements[i].ProgressBar.SetActive(_weapons[i] != null);
                _elements[i].ReloadTextArea.SetActive(isEmpty);
            }
        }

        private void SelectWeapon(object someObject)
        {
            for (int i = 0; i < _elements.Length; i++)
            {
                // Compares by reference with the payload. Example: a payload equal to _weapons[2]
                // scales only element 2 to 1.2, while a null or unknown payload resets every slot.
                bool isSelected = _weapons[i] != null && _weapons[i] == someObject;
                _elements[i].Transform.localScale = isSelected ? SelectedScale : Vector3.one;
            }
        }

        private void SetDefaultWeaponSelectState(object someObject)
        {
            // The bool payload is unboxed; a payload of any other type throws
            // InvalidCastException.
            _defaultWeaponSelected.SetActive((bool) someObject);
        }

        public void OnDestroy()
        {
            // Null-conditional because the view can be destroyed before BinderInitialize has run.
            _binder?.Dispose();
        }
    }
}
