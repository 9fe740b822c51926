/*
 * Aim behavior that does nothing: AimState is always false, every method is empty and
 * OnChangeAimState is never raised.
 */
using System;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Characters.Weapons.Behaviors.Aim
{
    public class NothingWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;
        public bool AimState => false;
        public void SetWeapon(IWeapon weapon)
        {
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
        }

        public void StartAim()
        {
        }

        public void StopAim()
        {
        }
    }
}
