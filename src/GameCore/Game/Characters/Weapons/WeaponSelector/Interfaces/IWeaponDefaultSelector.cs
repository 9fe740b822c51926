/*
 * Initialize supplies the owner and Select picks the default weapon; the selector is disposable.
 */
using System;
using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponDefaultSelector : IDisposable
    {
        void Initialize(ICharacter owner);
        void Select();
    }
}
