/*
 * Weapon selector logic units: view setup, adding and removing weapons, bullet and magazine
 * display values, selection from logic or from the view, and the default weapon's state and
 * button.
 */
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Enums
{
    public enum EWeaponSelectorLogicUnit
    {
        InitializeView,
        AddWeapon,
        RemoveWeapon,
        SetCurrentWeaponBulletCount,
        SetWeaponBulletStrings,
        SetWeaponsMagazineFullnessValues,
        SelectWeapon,
        SelectWeaponFromView,
        SetDefaultWeaponSelectState,
        DefaultWeaponButtonPress
    }
}
