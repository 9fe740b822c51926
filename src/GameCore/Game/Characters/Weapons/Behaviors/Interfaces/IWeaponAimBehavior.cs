/*
 * Starts and stops aiming for a given weapon and camera controller, exposing AimState and an event
 * that carries the new bool state.
 */
using System;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Characters.Weapons.Behaviors.Interfaces
{
    public interface IWeaponAimBehavior
    {
        event Action<bool> OnChangeAimState;

        bool AimState { get; }
        void SetWeapon(IWeapon weapon);
        void SetAvatarCameraController(IAvatarCameraController avatarCameraController);
        void StartAim();
        void StopAim();
    }
}
