/*
 * Creates a weapon from its key, bound to the given owning character.
 */
using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.Characters.Weapons.Weapon.Interfaces
{
    public interface IWeaponFactory
    {
        IWeapon CreateWeapon(string weaponKey, ICharacter owner);
    }
}
