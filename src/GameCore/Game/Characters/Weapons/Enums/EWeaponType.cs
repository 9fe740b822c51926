/*
 * Serializable weapon categories; Default is the zero value, so an unset field reads as Default.
 */
using System;

namespace GameCore.Game.Characters.Weapons.Enums
{
    [Serializable]
    public enum EWeaponType
    {
        Default,
        Melee,
        Pistol,
        Shotgun,
        Sniper,
        Rifle,
        SubmashineGun,
        MashineGun
    }
}
