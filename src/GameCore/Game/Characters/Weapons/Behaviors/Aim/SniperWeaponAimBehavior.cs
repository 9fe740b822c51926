/*
 * Drives sniper scope aiming for one weapon. StartAim switches the camera to first person, narrows
 * the field of view, lowers look sensitivity and swaps the HUD to scope mode, and StopAim restores
 * each of these. SetWeapon must run before either method, because both read the weapon's magazine,
 * animator and visibility. SetWeapon also hooks the magazine's reload event, so a reload leaves
 * the scope and re-enters it once the reload is done. The camera type and sensitivity seen when
 * aiming starts are kept in fields so StopAim can put them back. AimState raises OnChangeAimState
 * only when its value actually changes.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;

namespace GameCore.Game.Characters.Weapons.Behaviors.Aim
{
    public class SniperWeaponAimBehavior : IWeaponAimBehavior
    {
        private readonly IInputController           _inputController;
        private readonly IHudController             _hudController;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        
        private IWeapon            _weapon;
        private IAvatarCameraController _avatarCameraController;

        /// <summary>
        /// Camera type that was active when StartAim last ran with a switcher present; StopAim
        /// switches back to it.
        /// </summary>
        private ECameraControllerType _startCameraControllerType;
        /// <summary>
        /// Sensitivity cached before the scope scaling is applied, so StopAim can restore the
        /// unscaled value.
        /// </summary>
        private float                 _normalSensetiveValue;
        /// <summary>
        /// Set when a reload interrupts aiming; tells the reload Done handler to reopen the scope.
        /// </summary>
        private bool                  _needReturnToAim;
        /// <summary>
        /// Marks that StartAim ran since the last StopAim, so StopAim only restores the camera
        /// after a StartAim has recorded the starting type.
        /// </summary>
        private bool                  _wasStartAim;
        private bool                  _aimState;
        
        public bool AimState
        {
            get => _aimState;
            private set
            {
                // The setter compares first, so setting the same value again raises no event.
                if (_aimState != value)
                {
                    _aimState = value;
                    OnChangeAimState?.Invoke(value);
                }
            }
        }
        
        public event Action<bool> OnChangeAimState;

        public SniperWeaponAimBehavior(IInputController inputController, 
                                       IHudController hudController,
                                       ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _hudController = hudController;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _inputController = inputController;

            // Seeds the cached sensitivity, so a StopAim that runs before any StartAim still
            // restores a real value.
            if (_inputController != null)
            {
                _normalSensetiveValue = _inputController.Sensetive;
            }
        }
        
        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;
            // Reload events from this weapon's magazine drive the leave-and-resume handling below.
            _weapon.WeaponMagazine.OnReload += WeaponMagazineOnOnReload;
        }

        private void WeaponMagazineOnOnReload(Enums.EReloadState reloadState)
        {
            // On reload start while scoped, remember to come back and then leave the scope, since
            // StartAim refuses to aim during a reload.
            if (reloadState == Enums.EReloadState.Start)
            {
                if (AimState)
                {
                    _needReturnToAim = true;
                    StopAim();
                }

                return;
            }
            
            if (reloadState == Enums.EReloadState.Done)
            {
                // Resume only if this reload interrupted an aim and the weapon is still selected;
                // the flag is cleared either way, so a later reload won't resume an old aim.
                if (AimState == false && _needReturnToAim)
                {
                    _needReturnToAim = false;
                    if (_weapon.Selected)
                    {
                        StartAim();
                    }
                }
            }
        }
        
        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }
        
        public void StartAim()
        {
            // No aiming during a reload; if the reload interrupted an aim, the reload handler
            // reopens the scope when it finishes.
            if (_weapon.WeaponMagazine.IsReloading)
            {
                return;
            }

            AimState = true;
            _wasStartAim = true;
            
            if (_cameraControllerSwitcher != null)
            {
                // Remember the current camera, for example a third-person view, so StopAim can
                // switch back to it after first person is forced.
                _startCameraControllerType = _cameraControllerSwitcher.CurrentType;
            
                _cameraControllerSwitcher?.SetCameraController(ECameraControllerType.FirstPerson);
            }
            _weapon.WeaponAnimatorController.SetAimingState(true);
            // Hides the weapon model while the scope overlay is shown; StopAim shows it again.
            _weapon.SetVisible(false);
            
            _avatarCameraController?.SetFovState(ECameraFovState.Sniper);
            if (_inputController != null)
            {
                // Sensitivity is read fresh on each start and scaled to 22%, so 1.0 becomes 0.22.
                _normalSensetiveValue = _inputController.Sensetive;
                _inputController.SetSensetive(_normalSensetiveValue * 0.22f);
            }

            if (_hudController != null)
            {
                // Hides the normal HUD controls and shows the scope overlay and the sniper shot
                // button in their place.
                _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
                _hudController.SetElementState(EHudControllerElement.Crosshire, false);
                _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton, false);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, false);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector, false);
                _hudController.SetElementState(EHudControllerElement.SniperScope, true);
                _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, true);
            }
        }

        public void StopAim()
        {
            AimState = false;
            
            _weapon.SetVisible(true);

            // The camera is switched back only after a StartAim, because the stored type is set
            // there.
            if (_wasStartAim)
            {
                _cameraControllerSwitcher?.SetCameraController(_startCameraControllerType);
            }

            _weapon.WeaponAnimatorController.SetAimingState(false);
            
            _avatarCameraController?.SetFovState(ECameraFovState.Normal);
            _inputController?.SetSensetive(_normalSensetiveValue);
            
            if (_hudController != null)
            {
                _hudController.SetElementState(EHudControllerElement.InventoryButton,     true);
                // The crosshair stays hidden after leaving the scope as well.
                _hudController.SetElementState(EHudControllerElement.Crosshire,           false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton,  true);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton,  true);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector,      true);
                _hudController.SetElementState(EHudControllerElement.SniperScope,         false);
                _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
                
                // The action button comes back only when the owner's hitting controller reports a
                // non-zero count of drop items in the area; otherwise it stays hidden.
                if (_weapon.Owner.AvatarHittingController.DropItemsInAreaCount != 0)
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, true);
                }
                else
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                }
            }

            // Reset so that a further StopAim without a new StartAim leaves the camera alone.
            _wasStartAim = false;
        }
    }
}
