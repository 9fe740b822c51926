/*
 * Wires the player's first-person and third-person camera controllers, and optionally an airplane
 * camera, into one shared switcher. It then reacts to every switch by reconfiguring the avatar,
 * the weapon views and the HUD crosshair. The constructor subscribes to the switcher's change
 * event. BuildCameraControllerSwitcher(player, playerView) must run before any switch to first or
 * third person, because those handlers read _player and the two controllers it stores. A weapon
 * change or an inventory add or remove re-runs the visitor for whichever mode the switcher reports
 * as current, so weapon views follow the active camera.
 */
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.Characters.Player.Views;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using UnityEngine;
using Zenject;
using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;

namespace GameCore.Game.CameraControllerSwitcher.Controllers.Builders
{
    public class CameraControllerSwitcherBuilder : ICameraControllerSwitcherBuilder
    {
        /// <summary>
        /// Direction calibration applied to the avatar in third person; first person sets it to 0
        /// instead.
        /// </summary>
        private const float DefaultPlayerDirectionCalibration = 0.08f;
        /// <summary>
        /// Values passed to SetNearCamera: 0.15 for first person and also for the airplane camera,
        /// 2 for third person.
        /// </summary>
        private const float NearFirstPersoneCamera = 0.15f;
        private const float NearThirdPersoneCamera = 2f;
        
        /// <summary>
        /// Viewport points used both as HUD crosshair anchors and as the aim point handed to each
        /// weapon visitor. Third person moves the crosshair left of centre, 0.455 instead of 0.5
        /// horizontally.
        /// </summary>
        private static readonly Vector2 FirstPersonViewportShot = new Vector2(0.5f, 0.5f);
        private static readonly Vector2 ThirdPersonViewportShot = new Vector2(0.455f, 0.5f);
        
        /// <summary>
        /// Offset applied to the avatar camera controller on every switch to third person.
        /// </summary>
        private static readonly Vector3 CameraStandartOffset = new Vector3(1, 0.5f, -5f);

        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IHudController _hudController;
        private readonly IPlayerViewsFactory _playerViewsFactory;

        private IPlayer _player;
        private IAirplaneController _airplaneController;
        
        private IAvatarCameraController _firstPersonController;
        private IAvatarCameraController _thirdPersonController;

        private WeaponFirstPersonCameraVisitor _firstPersonVisitor;
        private WeaponThirdPersonCameraVisitor _thirdPersonVisitior;

        public CameraControllerSwitcherBuilder(ICameraControllerSwitcher cameraControllerSwitcher, IHudController hudController, IPlayerViewsFactory playerViewsFactory)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _hudController = hudController;
            _playerViewsFactory = playerViewsFactory;

            // Because of this subscription, every SetCameraController call on the shared switcher
            // runs the per-mode setup below, whoever makes the call.
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCameraController;
        }

        /// <summary>
        /// Builds and registers both avatar controllers around the main camera, then hooks player
        /// events. Calling it twice on the same switcher throws, because Add rejects a type that is
        /// already registered.
        /// </summary>
        public ICameraControllerSwitcher BuildCameraControllerSwitcher(IPlayer player, GameObject playerView)
        {
            _player = player;

            // Unity's GetComponent returns null when the view root lacks AvatarTransformPoints,
            // and the factory then receives null.
            AvatarTransformPoints transformPoints = playerView.GetComponent<AvatarTransformPoints>();
            // Both controllers drive the same main camera object. The switcher's late-update
            // toggle decides which one moves it.
            GameObject camera = UnityEngine.Camera.main.gameObject;

            BuildFirstPersonCameraController(transformPoints, camera);
            BuildThirdPersonCameraController(transformPoints, camera);
            
            // Each spawn forces first person. The switcher raises OnChangeCamera, which reaches
            // OnFirstPersonCameraSwitch.
            _player.OnSpawn += () => { _cameraControllerSwitcher.SetCameraController(ECameraControllerType.FirstPerson); };
            // Refreshes weapon camera state before the animation controller reacts, so the
            // animation sees the updated weapons.
            _player.WeaponsContainer.OnChangeCurrentWeapon += (string weaponKey) =>
            {
                OnWeaponChange();
                _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            };
            _player.Inventory.Weapons.OnAddItem += item =>
            {
                OnWeaponChange();
            };
            _player.Inventory.Weapons.OnRemoveItem += item =>
            {
                OnWeaponChange();
            };

            return _cameraControllerSwitcher;
        }

        /// <summary>
        /// Only registers the airplane camera and keeps the airplane controller for the airplane
        /// switch handler. It must run before any switch to AirplaneCamera, and a second call
        /// throws on the duplicate key.
        /// </summary>
        public ICameraControllerSwitcher BuildCameraControllerSwitcher(IPlayer player, IAirplaneController airplaneController, GameObject playerView)
        {
            _airplaneController = airplaneController;
            _cameraControllerSwitcher.Add(ECameraControllerType.AirplaneCamera, airplaneController.AirplaneCameraController);
            
            return _cameraControllerSwitcher;
        }

        private void BuildThirdPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _thirdPersonVisitior = new WeaponThirdPersonCameraVisitor(ThirdPersonViewportShot);
            _thirdPersonController = _playerViewsFactory.CreateAvatarThirdPersonCameraController(transformPoints,camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.ThirdPerson, _thirdPersonController);
        }

        private void BuildFirstPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _firstPersonVisitor = new WeaponFirstPersonCameraVisitor(FirstPersonViewportShot);
            _firstPersonController = _playerViewsFactory.CreateAvatarFirstPersonCameraController(transformPoints,camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.FirstPerson, _firstPersonController);
        }

        /// <summary>
        /// Dispatches on the new type; any other enum value leaves everything unchanged.
        /// </summary>
        private void OnChangeCameraController(ECameraControllerType controllerType)
        {
            switch (controllerType)
            {
                case ECameraControllerType.FirstPerson:
                    OnFirstPersonCameraSwitch();
                    break;
                case ECameraControllerType.ThirdPerson:
                    OnThirdPersonCameraSwitch();
                    break;
                case ECameraControllerType.AirplaneCamera:
                    OnAirplaneCameraCameraSwitch();
                    break;
            }
        }

        private void OnFirstPersonCameraSwitch()
        {
            // The controller is set on the avatars container first, so the read of
            // AvatarCameraController below already returns the first-person one. The avatar body
            // is hidden in this mode.
            _player.AvatarsContainer.SetAvatarCameraController(_firstPersonController);
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            
            _player.Inventory.Weapons.Accept(_firstPersonVisitor);

            // When no weapon is equipped, the null-conditional skips the aim update.
            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
            _player.SetCameraControllerType(ECameraControllerType.FirstPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(0);
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            
            // Crosshair and hit marker are both pinned to the screen centre with zero offset.
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire,FirstPersonViewportShot,
                FirstPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit,FirstPersonViewportShot,
                FirstPersonViewportShot);
            
            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire,Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit,Vector2.zero);
            
            _firstPersonController.SetNearCamera(NearFirstPersoneCamera);
        }

        private void OnThirdPersonCameraSwitch()
        {
            _player.AvatarsContainer.SetAvatarCameraController(_thirdPersonController);
            _player.AvatarsContainer.AvatarController.SetVisible(true);
            
            // The third-person visitor needs UpdateWeaponsStates after Accept; the first-person
            // path does not call it.
            _player.Inventory.Weapons.Accept(_thirdPersonVisitior);
            _thirdPersonVisitior.UpdateWeaponsStates();

            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
            _player.SetCameraControllerType(ECameraControllerType.ThirdPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(DefaultPlayerDirectionCalibration);
            // Applied through the container's controller, which is now the third-person one set
            // above.
            _player.AvatarsContainer.AvatarCameraController.SetCameraOffsets(CameraStandartOffset);
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();

            
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire,ThirdPersonViewportShot,
                ThirdPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit,ThirdPersonViewportShot,
                ThirdPersonViewportShot);
            
            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire,Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit,Vector2.zero);
            
            _thirdPersonController.SetNearCamera(NearThirdPersoneCamera);
        }

        private void OnAirplaneCameraCameraSwitch()
        {
            // Parents the airplane camera, copies its parent's rotation and enables late update.
            // The switcher has already enabled late update for this type too.
            _airplaneController.AirplaneCameraController.SetCameraParent(_airplaneController.CameraTransformParent);
            _airplaneController.AirplaneCameraController.SetRotation(_airplaneController.CameraTransformParent.eulerAngles);
            _airplaneController.AirplaneCameraController.SetNearCamera(NearFirstPersoneCamera);
            _airplaneController.AirplaneCameraController.SetLateUpdateState(true);
        }

        private void OnWeaponChange()
        {
            // Every type other than FirstPerson, including AirplaneCamera, uses the third-person
            // visitor.
            if (_cameraControllerSwitcher.CurrentType == ECameraControllerType.FirstPerson)
                _player.Inventory.Weapons.Accept(_firstPersonVisitor);
            else
            {
                _player.Inventory.Weapons.Accept(_thirdPersonVisitior);
                _thirdPersonVisitior.UpdateWeaponsStates();
            }

            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
        }


        /// <summary>
        /// Only detaches the switcher subscription made in the constructor.
        /// </summary>
        public void Dispose()
        {
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCameraController;
        }
    }
}
