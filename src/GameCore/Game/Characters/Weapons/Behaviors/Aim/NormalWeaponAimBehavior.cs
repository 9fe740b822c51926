/*
 * Switches a weapon in and out of aiming by toggling HUD elements, the weapon animator's aiming
 * flag and the camera field of view. SetWeapon has to be called before StartAim or StopAim,
 * because the weapon is used without a null check. The HUD controller and camera controller are
 * optional. The AimState setter raises OnChangeAimState only when the value actually changes, so
 * two StartAim calls in a row notify once.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;

namespace GameCore.Game.Characters.Weapons.Behaviors.Aim
{
    public class NormalWeaponAimBehavior : IWeaponAimBehavior
    {
        private readonly IHudController _hudController;

        private IWeapon _weapon;
        private IAvatarCameraController _avatarCameraController;
        private bool _aimState;

        public NormalWeaponAimBehavior(IHudController hudController)
        {
            _hudController = hudController;
        }

        /// <summary>
        /// Raised from the AimState setter with the new state.
        /// </summary>
        public event Action<bool> OnChangeAimState;

        public bool AimState
        {
            get => _aimState;
            private set
            {
                if (_aimState != value)
                {
                    _aimState = value;
                    OnChangeAimState(value);
                }
            }
        }

        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }

        public void StartAim()
        {
            AimState = true;

            // Shows the crosshair and the sniper shot button while aiming.
            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            _hudController?.SetElementState(EHudControllerElement.ShotButtonForSniper, true);
            _weapon.WeaponAnimatorController.SetAimingState(true);
            _avatarCameraController?.SetFovState(ECameraFovState.Aiming);
        }

        public void StopAim()
        {
            AimState = false;

            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            _hudController?.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
            _weapon.WeaponAnimatorController.SetAimingState(false);
            _avatarCameraController?.SetFovState(ECameraFovState.Normal);
        }
    }
}
