/*
 * Weapon animator logic units, one for each IWeaponAnimatorController method.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Enums
{
    public enum EWeaponAnimatorLogicUnit
    {
        Jump,
        Reload,
        Shot,
        SetAiming,
        ResetTriggers,
        SetActive,
    }
}
