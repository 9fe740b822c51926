/*
 * Runs a training game mode against bots. Initialize registers the mode's services in the Zenject
 * container and resolves its dependencies. When the local player is master, it also closes the
 * room and spawns the bots. It then spawns the local player with a fade, and sets up camera, input
 * and the default weapon once that spawn finishes. When the local player's model dies,
 * PlayerModelOnDie broadcasts an RPC, hides and locks the player, and fades out.
 * OnFinishScreenFade respawns the player at the same point, but only while the round is in
 * progress. Initialize must run before CustomUpdate or Dispose, because until then the fields they
 * use are null.
 */
namespace GameCore.Game.GameModeStates.Implementations
{
    using System.Collections.Generic;
    using Characters;
    using Characters.AidKits.Controllers;
    using Characters.AidKits.Enums;
    using Characters.AidKits.Interfaces;
    using Characters.Bots.Enums;
    using Characters.Bots.Implementations;
    using Characters.Bots.Interfaces;
    using Characters.Decals.Interfaces;
    using Characters.Player.Interfaces;
    using Characters.Player.PlayerInfo;
    using Characters.Player.PlayerInfo.Enums;
    using Characters.Player.PlayerInfo.Interfaces;
    using Characters.Weapons.Enums;
    using Characters.Weapons.Weapon.Interfaces;
    using Characters.Weapons.WeaponSelector.Controllers.Visitors;
    using Characters.Weapons.WeaponSelector.Interfaces;
    using DeathArea.Controllers;
    using DeathArea.Enums;
    using Enums;
    using General.ConfigsProvider.Interfaces;
    using General.Interfaces;
    using General.ScreenFade.Interfaces;
    using General.WindowController.Interfaces;
    using General.WindowFSM.Interfaces;
    using GameRound.Interfaces;
    using HudController.Enums;
    using HudController.Interfaces;
    using Infrastructures;
    using Infrastructures.MonoBehaviorStorages;
    using InputController.Controllers;
    using InputController.Interfaces;
    using Interfaces;
    using Inventory.Structure.Enums;
    using Inventory.Structure.Implementations;
    using Inventory.Structure.Interfaces;
    using Zenject;
    using Map.Radar.Interfaces;
    using MVC;
    using Network.Interfaces;
    using Operations.Implementations;
    using Operations.Interfaces;
    using RankCalculator.Implementations;
    using RankCalculator.Interfaces;
    using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;
    using SpawnPoints.Controllers;
    using SpawnPoints.Enums;
    using SpawnPoints.Interfaces;
    using UnityEngine;

    public class GameModeStatePolygon : IGameModeState, IUpdatable
    {
		#region Constants.

        /// <summary>
        /// Passed to the decal controller in Initialize as its maximum draw distance.
        /// </summary>
        private const float DecalsMaxDistanceForDraw = 600f;
        /// <summary>
        /// RPC name invoked on all targets when the local player dies, carrying weapon type, hit
        /// type, damage owner, weapon name and assists.
        /// </summary>
        private const string RpcOnPlayerDieName = "OnPlayerDie";
        /// <summary>
        /// Room property that the master client sets to true in Initialize.
        /// </summary>
        private const string RoomIsClosedPropertyName = "roomIsClosed";
        /// <summary>
        /// Skin name passed to BuildPolygonBot for every bot created by this mode.
        /// </summary>
        private const string BotsSkinName = "TrainingSoldier";

		#endregion




		#region Service properties.

        private readonly DiContainer _container;

        #endregion




        #region Dependencies.

        private IPlayer _localPlayer;
        private IGameRoundController _gameRoundController;
        private IPlayerSpawnerBehavior _playerSpawner;
        private IRadar _radar;
        private IHudController _hudController;
        private IInputController _inputController;
        private INetworkProperties _networkProperties;
        private IInventoryItemFactory _inventoryItemFactory;
        private IWeaponDataProvider _weaponDataProvider;
        private ISpawnPointProviderPolygon _spawnPointProvider;
        private IBotFactoryPolygon _botFactory;
        private IBotBuilder _botBuilder;
        private IBotMediator _botMediator;
        private IBotSpawnerPolygon _botSpawner;
        private IPlayerInfoController _playerInfoController;
        private IInventoryOperationsPolygon _inventoryOperations;
        private IScreenFadeController _screenFadeController;
        private ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private CameraControllerSwitcher.Interfaces.ICameraControllerSwitcher _cameraSwitcher;

        #endregion




        #region Private properties.

        /// <summary>
        /// Chosen once in Initialize and reused by OnFinishScreenFade, so every respawn uses this
        /// same point.
        /// </summary>
        private SpawnPointInfo _playerSpawnPoint;
        private IWindowFSM<EGameWindowType> _windowFsm;

        #endregion




        #region Class lifecycle.

        public GameModeStatePolygon(DiContainer container)
        {
            _container = container;
        }

        #endregion




        #region Class methods.

        /// <summary>
        /// Order matters here: the bindings must exist before the Resolve calls that follow. The
        /// views must be bound before the spawn point provider is initialized, and the provider
        /// must be initialized before bots are created or the player point is read.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            // AsSingle makes each later Resolve of these interfaces return one shared instance, so
            // the controllers bound to views below are the same ones stored in the fields.
            _container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();

            _container.Bind<ISpawnPointProviderPolygon>().To<SpawnPointProviderPolygonController>().AsSingle();
            _container.Bind<IBotFactoryPolygon>().To<BotFactoryPolygon>().AsSingle();
            _container.Bind<IBotSpawnerPolygon>().To<BotSpawnerPolygon>().AsSingle();
            _container.Bind<IRankCalculator>().To<RankCalculatorDeathmatch>().AsSingle();
            _container.Bind<IPlayerInfoController>().To<PlayerInfoControllerDeathmatch>().AsSingle();

            // Hands the scene views from GameMonoBehaviorStorage to the freshly bound controllers
            // before any of them are used.
            _container.Resolve<IPlayerInfoController>().Bind(
                _container.Resolve<GameMonoBehaviorStorage>().PlayerInfoView);
            _container.Resolve<ISpawnPointProviderPolygon>().Bind(
                _container.Resolve<GameMonoBehaviorStorage>().SpawnPointProviderPolygonView);

            _localPlayer = localPlayer;
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
            _radar = _container.Resolve<IRadar>();
            _hudController = _container.Resolve<IHudController>();
            _inputController = _container.Resolve<IInputController>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _inventoryItemFactory = _container.Resolve<IInventoryItemFactory>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();
            _botFactory = _container.Resolve<IBotFactoryPolygon>();
            _botBuilder = _container.Resolve<IBotBuilder>();
            _botMediator = _container.Resolve<IBotMediator>();
            _botSpawner = _container.Resolve<IBotSpawnerPolygon>();
            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            _screenFadeController = _container.Resolve<IScreenFadeController>();
            _cameraSwitcherBuilder = _container.Resolve<ICameraControllerSwitcherBuilder>();
            _cameraSwitcher = _container.Resolve<CameraControllerSwitcher.Interfaces.ICameraControllerSwitcher>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();

            _gameRoundController.SetGameMode(EGameMode.Polygon);

            // Only the master client writes the room-closed property.
            if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
            {
                _networkProperties.SetProperty(RoomIsClosedPropertyName, true);
            }

            // Must run before CreateAndSpawnBots and GetPlayerPoint, which both read points from
            // this provider.
            _spawnPointProvider.Initialize();

            IDecalController decalController = _container.Resolve<IDecalController>();
            decalController.SetVisible(true);
            decalController.SetVisibleHp(true);
            decalController.SetVisibleNickname(false);
            decalController.SetMaxDistanceForDraw(DecalsMaxDistanceForDraw);

            // Built directly with the container rather than resolved from it. It is ticked in
            // CustomUpdate and disposed in Dispose.
            _inventoryOperations = new InventoryOperationsPolygon(_container);
            _inventoryOperations.Initialize(_localPlayer);

			// Bots are created and spawned only by the master client.
			if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
			{
				CreateAndSpawnBots();
			}

			// The round controller is initialized and then has time counting switched off.
			_gameRoundController.Initialize();
            _gameRoundController.SetTimeCountingState(false);
            _playerSpawnPoint = _spawnPointProvider.GetPlayerPoint();

            // Camera, input and default weapon selection happen in the completion callback, so
            // they are built only after the avatar has been spawned.
            _playerSpawner.SpawnPlayerWithFade(_localPlayer, _playerSpawnPoint, false, () =>
            {
                _cameraSwitcherBuilder.BuildCameraControllerSwitcher(_localPlayer, _localPlayer.AvatarTransformPoints.gameObject);
                _cameraSwitcher.SetCameraController(CameraControllerSwitcher.Enums.ECameraControllerType.FirstPerson);
                _container.Resolve<IInputBuilder>().BuildLocalPlayerInput(_localPlayer);
                _container.Resolve<IWeaponDefaultSelector>().Select();
            });

            // Subscribed here and removed in Dispose.
            _localPlayer.Model.OnDie += PlayerModelOnDie;

            _localPlayer.WeaponsContainer.SetCurrentWeapon(_localPlayer.WeaponsContainer.DefaultWeapon);

            _playerInfoController.Initialization(_localPlayer.Model, _localPlayer.StatisticContainer);

            _radar.Show();
            // Hides the player stats, room time and armor HUD elements.
            _hudController.SetElementState(EHudControllerElement.PlayerStats, false);
            _hudController.SetElementState(EHudControllerElement.RoomTime, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
        }

		/// <summary>
		/// Creates stand bots first, then one area bot, then the bots for each way-point group.
		/// </summary>
		private void CreateAndSpawnBots()
		{
			CreateStandBots();
			CreateAreaBot();
			CreateWayBots();
		}

		/// <summary>
		/// Creates one stand bot per stand point, so three stand points give three bots.
		/// GetAllStandPoints is called again on each loop check. Each bot gets its respawn
		/// configured before its first spawn, and is then registered with the mediator.
		/// </summary>
		private void CreateStandBots()
		{
			for (int i = 0; i < _spawnPointProvider.GetAllStandPoints().Count; i++)
			{
				IBot bot = _botFactory.CreateBot(EBotPolygonType.StandBot);
				_botBuilder.BuildPolygonBot(bot, BotsSkinName);
				_botSpawner.ConfigureStandBotRespawn(bot);
				_botSpawner.SpawnStandBot(bot);
				_botMediator.AddBot(bot);
			}
		}

		/// <summary>
		/// Builds a single area bot armed with a random weapon. The bot gets ammo matching that
		/// weapon before it is spawned and registered.
		/// </summary>
		private void CreateAreaBot()
		{
			IBot bot = _botFactory.CreateBot(EBotPolygonType.AreaBot);
			_botBuilder.BuildPolygonBot(bot, BotsSkinName);
			_botSpawner.ConfigureAreaBotRespawn(bot);

			string weaponKey = _weaponDataProvider.GetRandomWeaponKey();
			// Ammo key is the weapon data's BulletName, so the ammo matches the chosen weapon.
			string ammoKey = _weaponDataProvider.GetWeaponData(weaponKey).BulletName;
			IInventoryItem weapon = _inventoryItemFactory.CreateItem(
				bot,
				EInventoryItemType.Weapon,
				weaponKey);
			IInventoryItem ammo = _inventoryItemFactory.CreateItem(
				bot,
				EInventoryItemType.Ammo,
				ammoKey);
			// ChangeQuantity(999999) gives the bot a very large ammo stack before it goes into the
			// backpack.
			ammo.Data.ChangeQuantity(999999);
			bot.Inventory.Backpack.PushItem(ammo);
			bot.Inventory.Weapons.PushItem(weapon);

			// After the weapon is pushed into the weapons slot, the visitor reads it back so it
			// can become the current weapon.
			GetWeaponVisitor weaponVisitor = new GetWeaponVisitor();
			bot.Inventory.Weapons.Accept(weaponVisitor);
			bot.WeaponsContainer.SetCurrentWeapon(weaponVisitor.Weapon);

			_botSpawner.SpawnAreaBot(bot);
			_botMediator.AddBot(bot);
		}

		/// <summary>
		/// For each way-point group, creates one way bot per pair of points, so a group of four
		/// pairs gets four bots. The bots and their group's points are wrapped in a
		/// BotsPolygonWayPointsGroup. Respawn is configured for that group before it is spawned.
		/// Each bot is registered with the mediator before its group spawns.
		/// </summary>
		private void CreateWayBots()
		{
			IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> wayPointsGroups = _spawnPointProvider.GetAllWayPointsGroups();
			foreach (IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayPointsGroup in wayPointsGroups)
			{
				List<IBot> bots = new List<IBot>();
				for (int i = 0; i < wayPointsGroup.Count; i++)
				{
					IBot bot = _botFactory.CreateBot(EBotPolygonType.WayBot);
					_botBuilder.BuildPolygonBot(bot, BotsSkinName);
					_botMediator.AddBot(bot);
					bots.Add(bot);
				}
				BotsPolygonWayPointsGroup botsPolygonWayPointsGroup = new BotsPolygonWayPointsGroup(
					wayPointsGroup,
					bots);
				_botSpawner.ConfigureWayBotsGroupRespawn(botsPolygonWayPointsGroup);
				_botSpawner.SpawnWayBotsGroup(botsPolygonWayPointsGroup);
			}
		}

		/// <summary>
		/// Handles the local player's death. It switches to the empty window, kills the player and
		/// broadcasts the RPC. It then hides the HUD, locks input, hides the avatar and weapons,
		/// and turns off collisions. Finally it starts a fast fade that ends in OnFinishScreenFade.
		/// </summary>
		private void PlayerModelOnDie(
            Characters.Avatars.Enums.EHitType hitType,
            EWeaponType weaponType,
            int damageOwnerId,
            string weaponName,
            int[] assists)
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _localPlayer.Die();
            Network.Interfaces.INetworkRPCController networkRpcController = _localPlayer.NetworkContainer.NetworkRpcController;
            // The null-conditional skips the broadcast when there is no RPC controller. The enums
            // are sent as ints.
            networkRpcController?.RPC(
                RpcOnPlayerDieName,
                ERPCTargets.All,
                (int)weaponType,
                (int)hitType,
                damageOwnerId,
                weaponName,
                assists);
            _hudController.DeactivateHudRoot();
            _inputController.SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);
            _screenFadeController.BeginFastFade(OnFinishScreenFade, false);
        }

        /// <summary>
        /// Respawns only while the round is in progress. Otherwise the player stays dead, with
        /// input locked, the HUD hidden and the fade left unfinished.
        /// </summary>
        private void OnFinishScreenFade()
        {
            if (_gameRoundController.RoundInProgress)
            {
                _playerSpawner.SpawnPlayer(_localPlayer, _playerSpawnPoint, false);
                // Stops aiming on the current weapon after respawn. The null-conditional covers
                // the case where there is no current weapon.
                _localPlayer.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
                _inputController.SetInputLockState(false);
                _hudController.ActivateHudRoot();
                _screenFadeController.FinishFastFade();
            }
        }

        #endregion




        #region Interface implementations.
        #region IUpdatable

        /// <summary>
        /// Per-frame tick forwarded to the inventory operations and then the player info
        /// controller.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _inventoryOperations.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
        }

#endregion
        #region IDisposable

        /// <summary>
        /// Removes the death handler so it no longer fires, and disposes the inventory operations
        /// created in Initialize.
        /// </summary>
        public void Dispose()
        {
            _localPlayer.Model.OnDie -= PlayerModelOnDie;
            _inventoryOperations.Dispose();
        }

        #endregion
        #endregion
    }
}
