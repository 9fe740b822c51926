/*
 * Runs the local player's landing phase in stages: waiting in the landing area, the airplane
 * flight, the parachute drop, and walking on the ground. Initialize resolves services from the
 * container and publishes the airplane route if the local player is master. It also sets up the
 * HUD and walking camera and turns damage off for local characters. When the landing area
 * completes, LandingAreaOnComplete gives players parachutes and, inside a screen fade,
 * AirplaneInFlight builds the airplane and cameras. Leaving the jump area or pressing the airdrop
 * button runs JumpFromAirplane, and the first ground touch finishes in
 * OnTouchGroundForLocalPlayer. At each stage IInputBuilder is rebound in the container (landing,
 * airdrop, game) and the local player's input is rebuilt from it.
 */
#region Usings

using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Decals.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Landing.LandingOperations.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Game.WalkingCamera.Interfaces;
using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using General.ConfigsProvider.Interfaces;
using GameCore.Game.Map.Radar.Interfaces;
using General.ConfigsProvider.Enums;
using General.ScreenFade.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using Network.Interfaces;
using UnityEngine;
using Zenject;

#endregion

namespace GameCore.Game.Landing.LandingOperations.Implementations
{
    public class LandingOperations : ILandingOperations
    {
        /// <summary>
        /// Time levels in seconds passed to the game round controller. Animation levels get only
        /// levels one and three, while sound levels get all three. Level three is also the value
        /// passed to GetRandomFreeSpawnPoint for the walking camera.
        /// </summary>
        private const float TimeAnimationLevelOne = 30f;
        private const float TimeAnimationLevelTwo = 20f;
        private const float TimeAnimationLevelThree = 10f;
        
        /// <summary>
        /// OnSpawn compares the spawned-to-stored ratio against this with a strict greater-than.
        /// With 8 characters, the 6th spawn gives 0.75 and does nothing, and the 7th gives 0.875
        /// and starts the death area.
        /// </summary>
        private const float CountSpawnedForRunDeathArea = 0.75f;

        /// <summary>
        /// Network property keys for the route's spawn point ids, written only by the master
        /// client. AirplaneInFlight casts the values back to string, so the stored ids must be
        /// strings or the cast throws.
        /// </summary>
        private const string StartAirplanePointPropertyName = "startAirplanePoint";
        private const string FinishAirplanePointPropertyName = "finishAirplanePoint";

        /// <summary>
        /// Third-person camera offset and vertical angle clamp for the local player during the
        /// drop, from the jump until touching ground switches to first person.
        /// </summary>
        private static readonly Vector3 CameraAirdropOffset = new Vector3(1f, 2.5f, -10f);
        private static readonly Vector2 CameraAirdropAngleClamp = new Vector2(-70f, 30f);

        /// <summary>
        /// Services are resolved from this container in Initialize and AirplaneInFlight rather than
        /// injected. Its IInputBuilder binding is replaced at each landing stage.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;

        private IPlayerSpawnerBehavior _playerSpawner;
        private IHudController _hudController;
        private IAirplaneController _airplaneController;
        private IInputBuilder _inputBuilder;
        private IInputController _inputController;
        private IGameRoundController _gameRoundController;
        private IScreenFadeController _screenFade;
        private IInventoryOperations _inventoryOperations;
        private ICameraControllerSwitcher _cameraControllerSwitcher;
        private ICameraControllerSwitcherBuilder _cameraControllerSwitcherBuilder;
        private INetworkProperties _networkProperties;
        private IDecalController _decalController;
        private IConfigsProvider _configsProvider;
        private IRadar _radarController;
        private IDeathAreaController _deathAreaController;
        private ICharactersStorage _charactersStorage;
        private IWalkingCamera _walkingCamera;

        private IWindowFSM<EGameWindowType> _windowFsm;
        
        /// <summary>
        /// Makes the jump run once, because JumpFromAirplane can be reached both from the airdrop
        /// button and from leaving the jump area.
        /// </summary>
        private bool _playerJumpedFromAirplane;
        /// <summary>
        /// Counts OnSpawn events from every stored character once the flight starts. It is not
        /// reset in this class and feeds the death-area ratio.
        /// </summary>
        private int countCharacterSpawn;

        public LandingOperations(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Every resolved field stays null until this runs, so the later stage handlers depend on
        /// it having been called first.
        /// </summary>
        public void Initialize(IPlayer localPlayer, IInventoryOperations inventoryOperations)
        {
            _localPlayer = localPlayer;
            _inventoryOperations = inventoryOperations;

            _playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
            _hudController = _container.Resolve<IHudController>();
            _inputController = _container.Resolve<IInputController>();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _screenFade = _container.Resolve<IScreenFadeController>();
            _cameraControllerSwitcher = _container.Resolve<ICameraControllerSwitcher>();
            _cameraControllerSwitcherBuilder = _container.Resolve<ICameraControllerSwitcherBuilder>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _decalController = _container.Resolve<IDecalController>();
            _configsProvider = _container.Resolve<IConfigsProvider>();
            _radarController = _container.Resolve<IRadar>();
            _charactersStorage = _container.Resolve<ICharactersStorage>();
            _walkingCamera = _container.Resolve<IWalkingCamera>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            IGameRoundLandingAreaController gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
            // The completion callback is registered before the landing area controller is
            // initialized, so a completion raised during its initialization still reaches
            // LandingAreaOnComplete.
            gameRoundLandingAreaController.AddOnComplete(LandingAreaOnComplete);
            
            gameRoundLandingAreaController.Initialize();

            // Decals show nicknames but not health, and the decals as a whole are visible only
            // when the config marks a debug build.
            _decalController.SetVisibleHp(false);
            _decalController.SetVisibleNickname(true);
            _decalController.SetVisible(_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            // Only the master client picks the route: a random start point and a point far from
            // it. Their ids are published so every client creates the same airplane in
            // AirplaneInFlight.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                ISpawnPointProviderAirplane spawnPointProviderAirplane = _container.Resolve<ISpawnPointProviderAirplane>();
                SpawnPointInfo startSpawnPointInfo = spawnPointProviderAirplane.GetRandomAirplaneSpawnPoint();
                SpawnPointInfo finishSpawnPointInfo = spawnPointProviderAirplane.GetFarAirplaneSpawnPoint(startSpawnPointInfo.Position);
                
                _networkProperties.SetProperty(StartAirplanePointPropertyName, startSpawnPointInfo.Id);
                _networkProperties.SetProperty(FinishAirplanePointPropertyName, finishSpawnPointInfo.Id);
            }

            // While in the landing area, the weapon, inventory, aid kit and armor elements are off
            // and only the fist attack button is on.
            _hudController.SetWeaponButtonsState(false);
            _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);

            ISpawnPointProviderLandingArea landingAreaSpawnPointProvider = _container.Resolve<ISpawnPointProviderLandingArea>();
            SpawnPointInfo walkingCameraSpawnPointInfo = landingAreaSpawnPointProvider.GetRandomFreeSpawnPoint(TimeAnimationLevelThree);
            IWalkingCameraBuilder walkingCameraBuilder = _container.Resolve<IWalkingCameraBuilder>();
            walkingCameraBuilder.Build(_localPlayer, walkingCameraSpawnPointInfo);

            // The default weapon is selected once here for the landing area.
            IWeaponDefaultSelector weaponDefaultSelector = _container.Resolve<IWeaponDefaultSelector>();
            weaponDefaultSelector.Select();

            // Turns damage off for local characters present now, and the OnAddCharacter handler
            // does the same for characters added later. SetActiveTakeDamage ignores non-local
            // characters. AirplaneInFlight turns damage back on per character at ground touch.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                SetActiveTakeDamage(character, false);
            }

            _charactersStorage.OnAddCharacter += (character) =>
            {
                SetActiveTakeDamage(character, false);
            };
        }

        /// <summary>
        /// Selects the default weapon and then removes itself from the local player's OnSpawn, so
        /// each subscription fires once.
        /// </summary>
        private void OnSpawnInAirportSelectDefaultWeapon()
        {
            _container.Resolve<IWeaponDefaultSelector>().Select();
            _localPlayer.OnSpawn -= OnSpawnInAirportSelectDefaultWeapon;
        }

        /// <summary>
        /// Runs once the landing area completes. It closes windows by advancing to NothingWindow,
        /// starts the round's timers, hides the HUD and stops any aim. The flight is set up inside
        /// the fast-fade callback, and the fade is finished only after AirplaneInFlight returns.
        /// </summary>
        private void LandingAreaOnComplete()
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _gameRoundController.Initialize();
            _gameRoundController.SetTimeAnimationLevels(new []
            {
                TimeAnimationLevelOne, 
                TimeAnimationLevelThree
            });
            _gameRoundController.SetTimeSoundsLevels(new []
            {
                TimeAnimationLevelOne, 
                TimeAnimationLevelTwo,
                TimeAnimationLevelThree
            });
            _hudController.HideAllElements();
            // A null weapons container skips stopping the aim.
            _localPlayer.WeaponsContainer?.DefaultWeapon.AimBehavior.StopAim();

            IParachuteFactory parachuteFactory = _container.Resolve<IParachuteFactory>();

            // Each player in storage gets a parachute bound to a pooled view. It stays inactive
            // until InitializeAirdrop starts its timer.
            foreach (var player in _charactersStorage.GetPlayers())
            {
                player.AvatarsContainer.SetParachuteController(parachuteFactory.CreateParachute(player));
            }

            _screenFade.BeginFastFade(() =>
            {
                AirplaneInFlight();
                _screenFade.FinishFastFade();
            });
        }

        /// <summary>
        /// Builds the flight stage. It re-enables damage on ground touch, hides the crosshair,
        /// stops movement and decals, and creates the airplane from the shared route ids. It also
        /// switches to the airplane camera, hooks the death-area trigger to spawns and builds
        /// landing input.
        /// </summary>
        private void AirplaneInFlight()
        {
            // Damage comes back per character at its ground touch. Only characters stored now are
            // hooked here, and the call still affects only local ones.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                character.AvatarHittingController.OnTouchGround += () =>
                {
                    SetActiveTakeDamage(character, true);
                };
            }
            
            _hudController.SetElementState(EHudControllerElement.Crosshire, false);
            _localPlayer.Model.SetMoveDirection(Vector2.zero);
            _decalController.SetVisible(false);

            string startAirplanePoint = (string) _networkProperties.GetProperty(StartAirplanePointPropertyName);
            string finishAirplanePoint = (string) _networkProperties.GetProperty(FinishAirplanePointPropertyName);

            IAirplaneFactory airplaneFactory = _container.Resolve<IAirplaneFactory>();
            // Both ids come from the master's network properties, so every client's airplane
            // follows the same route. OnJumpArea drives the jump button and the forced jump.
            _airplaneController = airplaneFactory.CreateAirplane(startAirplanePoint, finishAirplanePoint);
            _airplaneController.OnJumpArea += AirplaneOnJumpArea;

            // The switcher must be built for this airplane before selecting the airplane camera,
            // which it provides.
            _cameraControllerSwitcherBuilder.BuildCameraControllerSwitcher(_localPlayer, _airplaneController,
                _localPlayer.AvatarTransformPoints.gameObject);
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.AirplaneCamera);

            // The airplane is bound so later resolves of IAirplaneController get this instance.
            // IInputBuilder is rebound so the resolve at the end returns a LandingInputBuilder.
            _container.Bind<IAirplaneController>().FromInstance(_airplaneController);
            _container.Rebind<IInputBuilder>().To<LandingInputBuilder>().AsSingle();

            _container.Resolve<IBotSurvivalController>().StartFlight(_airplaneController);

            IConfigsProvider configsProvider = _container.Resolve<IConfigsProvider>();
            _deathAreaController = _container.Resolve<IDeathAreaController>();
            // The death area starts at the configured size but does not run until OnSpawn's ratio
            // check passes.
            _deathAreaController.Initialize(configsProvider.GetFloatValue(EConfigProperty.DeathAreaStartSize));
            
            // Current characters, characters added later and removed characters are all kept in
            // step with OnSpawn, so only stored characters count toward the ratio.
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                character.OnSpawn += OnSpawn;
            }

            _charactersStorage.OnAddCharacter += (character) => {
                character.OnSpawn += OnSpawn;
            };
            
            _charactersStorage.OnRemoveCharacter += (character) =>
            {
                character.OnSpawn -= OnSpawn;
            };
            
            // Input is rebuilt last, after the rebind, from the newly resolved builder.
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);
        }

        /// <summary>
        /// Starts the death area once more than 75% of stored characters have spawned. Example:
        /// with 10 characters, the 8th spawn gives 0.8 and runs it. The float cast avoids integer
        /// division, and IsRunning keeps Run from being called again.
        /// </summary>
        private void OnSpawn()
        {
            countCharacterSpawn++;
            float count =   (float) countCharacterSpawn / _charactersStorage.CharactersCount;
            if (count > CountSpawnedForRunDeathArea && !_deathAreaController.IsRunning)
            {
                _deathAreaController.Run();
            }
        }

        /// <summary>
        /// Entering the jump area enables the airdrop button. Leaving it forces the jump, so a
        /// player who never presses the button still drops at the end of the area.
        /// </summary>
        private void AirplaneOnJumpArea(bool inArea)
        {
            if (inArea)
            {
                _inputController.SubscribeButtons(EInputEvents.AirdropButton, JumpFromAirplane);
                _hudController.SetElementState(EHudControllerElement.AirdropButton, true);
            }
            else
            {
                JumpFromAirplane();
            }
        }

        /// <summary>
        /// Moves the local player out of the airplane into a parachute drop. It unhooks the jump
        /// triggers and resets the HUD for falling. It carries the airplane camera's direction over
        /// to the avatar, spawns it at the jump point, and starts a one-second parachute timer.
        /// Then it builds airdrop input and waits for ground touch.
        /// </summary>
        private void JumpFromAirplane()
        {
            if (_playerJumpedFromAirplane)
            {
                return;
            }

            _airplaneController.OnJumpArea -= AirplaneOnJumpArea;
            _inputController.UnSubscribeButtons(EInputEvents.AirdropButton, JumpFromAirplane);
            _localPlayer.AvatarsContainer.AvatarController.SetWalkAudioState(false);
            _localPlayer.AvatarsContainer.AvatarController.InputMoveAxis(Vector2.zero);

            // All elements are shown and then the combat and action ones are switched off, so only
            // elements not listed here stay visible during the fall.
            _hudController.ShowAllElements();
            _hudController.SetElementState(EHudControllerElement.ActionButton, false);
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);
            _hudController.SetElementState(EHudControllerElement.SniperScope, false);
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
            _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
            _hudController.SetWeaponButtonsState(false);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.SetElementState(EHudControllerElement.JumpButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);

            _decalController.SetVisible(_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            // The airplane camera's rotation is read before its late update stops. It is applied
            // to the avatar and its camera after the spawn, so the view keeps the same direction.
            Vector3 rotation = _airplaneController.AirplaneCameraController.GetRotation();
            _airplaneController.AirplaneCameraController.SetLateUpdateState(false);

            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraParent(_localPlayer
                .AvatarTransformPoints.CameraParentTransform);

            _playerSpawner.SpawnPlayerAirdrop(_localPlayer, _airplaneController.GetJumpPoint());

            _localPlayer.AvatarsContainer.AvatarController.SetRotation(rotation);
            _localPlayer.AvatarsContainer.AvatarCameraController.SetRotation(rotation);
            _localPlayer.AvatarsContainer.AvatarCameraController.SetLateUpdateState(true);
            // Move-direction animation updates stay off while falling and come back on in
            // OnTouchGroundForLocalPlayer.
            _localPlayer.AvatarsContainer.AvatarAnimationController.SetMoveDirectionUpdateState(false);

            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.ThirdPerson);
            
            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraOffsets(CameraAirdropOffset);
            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraAngleClamp(CameraAirdropAngleClamp);

            // The parachute view opens after one second, shorter than the controller's default of
            // two.
            _localPlayer.AvatarsContainer.ParachuteController.InitializeAirdrop(1f);
            
            _container.Rebind<IInputBuilder>().To<AirdropInputBuilder>().AsSingle();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);
            
            // The ground-touch handler is hooked before the flag is set, and it unhooks itself on
            // the first touch.
            _localPlayer.AvatarsContainer.AvatarHittingController.OnTouchGround += OnTouchGroundForLocalPlayer;
            _playerJumpedFromAirplane = true;

            _radarController.Show();
        }

        /// <summary>
        /// Final landing stage: first-person camera, fist, crosshair and jump buttons, walk audio
        /// and movement animation come back. Game input is built, and the action and aid kit
        /// buttons are wired to inventory operations.
        /// </summary>
        private void OnTouchGroundForLocalPlayer()
        {
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);
            _hudController.SetElementState(EHudControllerElement.Crosshire, true);
            _hudController.SetElementState(EHudControllerElement.JumpButton, true);
            _localPlayer.AvatarsContainer.AvatarController.SetWalkAudioState(true);
            _localPlayer.AvatarsContainer.AvatarAnimationController.SetMoveDirectionUpdateState(true);

            _localPlayer.AvatarsContainer.AvatarHittingController.OnTouchGround -= OnTouchGroundForLocalPlayer;
            
            _container.Rebind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);

            _inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            _inputController.SubscribeButtons(EInputEvents.AidKitButton, _inventoryOperations.TryToUseAidKit);
        }

        /// <summary>
        /// Only local characters are changed, so damage flags on remote characters are left to
        /// their own clients.
        /// </summary>
        private void SetActiveTakeDamage(ICharacter character, bool state)
        {
            if (character.IsLocal)
            {
                character.AvatarHittingController.SetActiveTakeDamage(state);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
        }
    }
}
