/*
 * Binds the local player's gameplay input events to avatar, weapon, camera, window and network
 * actions. BuildLocalPlayerInput clears earlier bindings, stores the player and subscribes lambdas
 * that read _player and the injected services when each event fires, so the current weapon or
 * camera mode is looked up per input. Auto-run is a flag shared by the double-tap events, the
 * move-axis handler and the player's death event. Dispose removes the death subscription.
 */
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using Network.Interfaces;
using General.WindowFSM.Interfaces;
using UnityEngine;

namespace GameCore.Game.InputController.Controllers
{
    public class GameInputBuilder : IInputBuilder
    {
        /// <summary>
        /// Forward on the stick's vertical axis; while auto-run is on, it replaces whatever the
        /// move axis reports.
        /// </summary>
        private static readonly Vector2 MoveDirectionForAutoRun = new Vector2(0, 1);
        
        private readonly IInputController _inputController;
        
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IWeaponDefaultSelector _weaponDefaultSelector;
        private readonly IWeaponSelectorBuilder _weaponSelectorBuilder;
        private readonly INetworkConnector _networkConnector;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        private IPlayer _player;
        private bool _isInAutoRun;

        public GameInputBuilder(ICameraControllerSwitcher cameraSwitcher, 
            IWeaponDefaultSelector weaponDefaultSelector, 
            IWeaponSelectorBuilder weaponSelectorBuilder,
            INetworkConnector networkConnector,
            IInputController inputController,
            IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;

            _cameraSwitcher = cameraSwitcher;
            _weaponDefaultSelector = weaponDefaultSelector;
            _weaponSelectorBuilder = weaponSelectorBuilder;
            _networkConnector = networkConnector;
            _windowFsm = windowFsm;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            _inputController.UnSubscribeAll();

            _player = player;
            _player.OnDie += OnPlayerDie;
            
            // Example: with auto-run on and the stick at (0.5, -0.2), both the avatar controller
            // and the model receive (0, 1).
            _inputController.SubscribeAxis(EInputEvents.MoveAxis, direction =>
            {
                if (_isInAutoRun)
                {
                    direction = MoveDirectionForAutoRun;
                }
                
                _player.AvatarsContainer.AvatarController.InputMoveAxis(direction);
                _player.Model.SetMoveDirection(direction);
            });

            // Read once at build time; the first child of the camera parent is treated as the
            // camera, and later rotations are copied from it.
            var cameraTransform = _player.AvatarTransformPoints.CameraParentTransform.GetChild(0);

            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarController.InputAimAxis); 
            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarCameraController.SetAimDirection);
            // Turns the weapon rotate point of the active camera mode to match the camera, then
            // moves the camera parent to the first-person rotate point in either mode.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, vector2 =>
            { 
                if (_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson)
                {
                    _player.AvatarTransformPoints.FirstPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
                else
                {
                    _player.AvatarTransformPoints.ThirdPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
                
                _player.AvatarTransformPoints.CameraParentTransform.position = _player.AvatarTransformPoints.FirstPersonWeaponRotatePoint.position;
            });
            
            _inputController.SubscribeButtons(EInputEvents.TabButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.PlayersTableWindow);
            });

            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
            
            _inputController.SubscribeButtons(EInputEvents.JumpButton, () =>
            {
                _player.AvatarsContainer.AvatarController.Jump(()=>
                {
                    _player.AvatarsContainer.AvatarAnimationController.PlayAnimation(Characters.Avatars.Enums.EAnimationType.Jump);
                    _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController.Jump();
                });
            });
            
            _inputController.SubscribeButtons(EInputEvents.SwitchCameraButton, () =>
            {
                // Switches to the other camera mode, then stops aiming so the weapon does not stay
                // in its aim state across the switch.
                _cameraSwitcher.SetCameraController(_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson
                    ? ECameraControllerType.ThirdPerson : ECameraControllerType.FirstPerson);

                _player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
            });

            _inputController.SubscribeButtons(EInputEvents.ShotButton, () =>
            {
                // A shot needs a current weapon, a player who is not invulnerable and a weapon
                // that reports a shot is available; otherwise the press does nothing.
                if (_player.WeaponsContainer.CurrentWeapon != null && !player.IsInvulnerability &&
                    player.WeaponsContainer.CurrentWeapon.GetShootAvailable())
                {
                    player.WeaponsContainer.CurrentWeapon.ShotToCameraDirection();
                }
            });

            // Works as a toggle: each press flips the current weapon's aim state.
            _inputController.SubscribeButtons(EInputEvents.AimButton, () =>
            {
                if (_player.WeaponsContainer.CurrentWeapon != null)
                {
                    if (_player.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
                    {
                        _player.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();
                    }
                    else
                    {
                        _player.WeaponsContainer.CurrentWeapon.AimBehavior.StartAim();
                    }
                }
            });
            
            // The method group binds to the Weapons object held at build time; a Weapons object
            // replaced later would not be used.
            _inputController.SubscribeButtons(EInputEvents.RemoveWeaponsButton, _player.Inventory.Weapons.RemoveAll);

            _inputController.SubscribeButtons(EInputEvents.InventoryButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.InventoryWindow);
            });
            
            // Slot indices are zero-based; the null-conditional skips the press while no weapon
            // selector exists.
            _inputController.SubscribeButtons(EInputEvents.Weapon1Slot, () => _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(0));
            _inputController.SubscribeButtons(EInputEvents.Weapon2Slot, () => _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(1));
            _inputController.SubscribeButtons(EInputEvents.WeaponDefaultSlot, () => _weaponDefaultSelector.Select());
            // Either the weapon or its magazine may be null, and then the press is ignored.
            _inputController.SubscribeButtons(EInputEvents.ReloadButton, () => _player.WeaponsContainer.CurrentWeapon?.WeaponMagazine?.Reload());

            _inputController.SubscribeButtons(EInputEvents.DisconnectButton, () => _networkConnector.Disconnect());
            
            // Double-tap start and finish on the move area turn auto-run on and off.
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapStart, () => _isInAutoRun = true);
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapFinish, () => _isInAutoRun = false);
            
            // On lock, movement, aim and the model's move direction are set to zero so the avatar
            // does not keep acting on the last input; unlocking sends nothing until new axis input
            // arrives.
            _inputController.SubscribeChangeLockState(inputIsLocked =>
            {
                if (inputIsLocked)
                {
                    _player.AvatarsContainer.AvatarController.InputMoveAxis(Vector2.zero);
                    _player.AvatarsContainer.AvatarCameraController.SetAimDirection(Vector2.zero);
                    _player.Model.SetMoveDirection(Vector2.zero);
                }
            });
        }

        /// <summary>
        /// Death ends auto-run, so later move-axis input is no longer forced forward.
        /// </summary>
        private void OnPlayerDie()
        {
            _isInAutoRun = false;
        }

        public void Dispose()
        {
            // Unsubscribes only if BuildLocalPlayerInput has stored a player.
            if (_player != null)
            {
                _player.OnDie -= OnPlayerDie;
            }
        }
    }
}
