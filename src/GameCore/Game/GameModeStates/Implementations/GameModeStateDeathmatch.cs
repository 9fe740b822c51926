/*
 * Runs the deathmatch game mode. Initialize registers mode-specific services in the Zenject
 * container, resolves shared ones, and wires up round completion, bots, player info, the camera
 * and the local player's death. When the round completes, the HUD is hidden, the network is
 * disconnected and the battle results window opens; closing that window counts the game, saves and
 * exits. When the local player dies, the death is broadcast by RPC, the player is hidden, input is
 * locked and the kill camera runs; afterwards the player respawns only while the round is still in
 * progress. Dispose undoes the event bindings and the OnDie subscription.
 */
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.Interfaces;
using General.MessageBox.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.Implementations;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Decals.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.PlayerInfo;
using GameCore.Game.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameEventsInfo.Controllers;
using GameCore.Game.GameEventsInfo.Interfaces;
using GameCore.Game.GameModeStates.Interfaces;
using GameCore.Game.GameModeStates.StartItems;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.KillCamera.Interface;
using GameCore.Game.Map.Radar.Interfaces;
using GameCore.Game.RankCalculator.Implementations;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Implementations;
using GameCore.Game.RewardCalculator.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Game.WalkingCamera.Interfaces;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using MVC;
using Network.Interfaces;
using Zenject;

namespace GameCore.Game.GameModeStates.Implementations
{
	public class GameModeStateDeathmatch : IGameModeState
	{
		/// <summary>
		/// Both values are passed as the round's animation and sound levels, and the first is also
		/// the argument given to each GetRandomFreeSpawnPoint call.
		/// </summary>
		private const float TimeAnimationLevelOne = 10f;
		private const float TimeAnimationLevelTwo = 5f;

		/// <summary>
		/// Name of the RPC sent to all targets with the death details when the local player dies.
		/// </summary>
		private const string RpcOnPlayerDieName = "OnPlayerDie";

		private readonly DiContainer _container;

		private IBotDeathmatchController _botDeathmatchController;
		private IGameRoundController _gameRoundController;
		private IGameSceneLogic _gameSceneLogic;
		private IHudController _hudController;
		private IInputController _inputController;
		private IKillCameraController _killCamera;
		private IPlayerInfoController _playerInfoController;
		private IPlayerSpawnerBehavior _playerSpawner;
		private ISpawnPointProviderPlayer _spawnPointProvider;
		private IWalkingCamera _walkingCamera;
		private SharedData _sharedData;

		private IPlayer _localPlayer;
		
		private IRadar _radar;

		private IWindowFSM<EGameWindowType> _windowFsm;

		public GameModeStateDeathmatch(DiContainer container)
		{
			_container = container;
		}
		
		/// <summary>
		/// Must run before CustomUpdate or Dispose, because both use fields assigned here.
		/// </summary>
		public void Initialize(IPlayer localPlayer)
		{
			// The mode-specific bindings come first so that the Resolve calls below get the
			// deathmatch implementations, and AsSingle makes every later Resolve return the same
			// instance.
			_container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
			_container.Bind<IGameStartItems>().To<DeathmatchStartItems>().AsSingle();
			_container.Bind<IRankCalculator>().To<RankCalculatorDeathmatch>().AsSingle();
			_container.Bind<IRewardCalculator>().To<RewardCalculatorDeathmatch>().AsSingle();
			
			_container.Bind<IGameEventsBinder>().To<GameEventsBinder>().AsSingle();

			_container.Bind<IBotDeathmatchController>().To<BotDeathmatchController>().AsSingle();

			_container.Bind<IPlayerInfoController>().To<PlayerInfoControllerDeathmatch>().AsSingle();
			_container.Resolve<IPlayerInfoController>().Bind(_container.Resolve<GameMonoBehaviorStorage>().PlayerInfoView);

			_localPlayer = localPlayer;

			_botDeathmatchController = _container.Resolve<IBotDeathmatchController>();
			_gameRoundController = _container.Resolve<IGameRoundController>();
			_playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
			_spawnPointProvider = _container.Resolve<ISpawnPointProviderPlayer>();
			_gameSceneLogic = _container.Resolve<IGameSceneLogic>();
			_playerInfoController = _container.Resolve<IPlayerInfoController>();
			_sharedData = _container.Resolve<SharedData>();
			_radar = _container.Resolve<IRadar>();
			_killCamera = _container.Resolve<IKillCameraController>();
			_hudController = _container.Resolve<IHudController>();
			_inputController = _container.Resolve<IInputController>();
			_windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();

			INetworkDiconnectObserver networkDiconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
			IBotManager botManager = _container.Resolve<IBotManager>();
			IInventoryWindow inventoryWindow = _container.Resolve<IInventoryWindow>();
			IGameStartItems gameStartItems = _container.Resolve<IGameStartItems>();
			IBattleResultsController resultsTable = _container.Resolve<IBattleResultsController>();
			IBattleResultsPerson battleResultsPerson = _container.Resolve<IBattleResultsPerson>();
			IRankCalculator rankCalculator = _container.Resolve<IRankCalculator>();
			IRewardCalculator rewardCalculator = _container.Resolve<IRewardCalculator>();
			INetworkConnector networkConnector = _container.Resolve<INetworkConnector>();
			IMessageBox messageBox = _container.Resolve<IMessageBox>();
			
			_gameRoundController.SetGameMode(EGameMode.Deathmatch);
			inventoryWindow.SetInventoryButtonState(false);

			rewardCalculator.Initialize(_localPlayer);
			
			// The results table gets the same rank and reward calculators bound above, and the
			// reward calculator is already initialized for the local player.
			resultsTable.Initialize(localPlayer, rankCalculator, rewardCalculator);
			battleResultsPerson.Initialize(localPlayer);
			
			_container.Resolve<IGameEventsBinder>().BindEvents();
			
			IDecalController decalController = _container.Resolve<IDecalController>();
			decalController.SetVisibleHp(false);
			decalController.SetVisibleNickname(true);
			// Decals show nicknames but not health, and they are visible at all only when the
			// config marks a debug build.
			decalController.SetVisible(_container.Resolve<IConfigsProvider>().GetBooleanValue(EConfigProperty.IsDebugBuild));

			// The completion callback captures the locals resolved above, so it keeps using those
			// same instances when the round ends.
			_gameRoundController.AddOnComplete(() =>
			{				
				_hudController.DeactivateHudRoot();
				
				networkDiconnectObserver.SetDisconnectByPingEnable(false);
				// The close callback is set only at round end, so closing the results leads to
				// BattleResultsControllerOnClose and the game exit.
				resultsTable.SetOnCloseCallback(BattleResultsControllerOnClose);

				messageBox.Close();

				_windowFsm.Advance(EGameWindowType.BattleResultsWindow);
				networkConnector.Disconnect();
				
				_container.Resolve<IBattleResultsPerson>().Show();
			});

			gameStartItems.Award(_localPlayer);

			// Only the master client creates bots. The count comes from config, and zero or a
			// negative value creates none.
			if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
			{
				int botsCount = _container.Resolve<IConfigsProvider>().GetIntegerValue(EConfigProperty.BotsCountInDeathmatch);

				for (int i = 0; i < botsCount; i++)
				{
					botManager.CreateSpawnDetmatchBot();
				}
			}

			_botDeathmatchController.Initialization();

			_playerInfoController.Initialization(_localPlayer.Model, _localPlayer.StatisticContainer);

			_gameRoundController.Initialize();
			_gameRoundController.SetTimeAnimationLevels(new[] { TimeAnimationLevelOne, TimeAnimationLevelTwo });
			_gameRoundController.SetTimeSoundsLevels(new[] { TimeAnimationLevelOne, TimeAnimationLevelTwo });

			SpawnPointInfo spawnPoint = _spawnPointProvider.GetRandomFreeSpawnPoint(TimeAnimationLevelOne);

			_container.Resolve<IWalkingCameraBuilder>().Build(_localPlayer, spawnPoint);

			// The handler is subscribed after the camera and spawn point are set up; Dispose
			// removes it.
			_localPlayer.Model.OnDie += PlayerModelOnOnDie;
			
			_radar.Show();
		}

		/// <summary>
		/// Runs only after round completion has set it as the results close callback. The games
		/// count is incremented and saved before ExitGame.
		/// </summary>
		private void BattleResultsControllerOnClose()
		{
			_container.Resolve<IBattleResultsPerson>().Close();

			_sharedData.GamesCount++;
			_sharedData.Save();

			_gameSceneLogic.ExitGame();
		}

		/// <summary>
		/// Handles only the local player's death, since only the local player's model has this
		/// handler on OnDie.
		/// </summary>
		private void PlayerModelOnOnDie(EHitType hitType, EWeaponType weaponType, int damageOwnerId, string weaponName, int[] assists)
		{
			_windowFsm.Advance(EGameWindowType.NothingWindow);
			
			_localPlayer.Die();

			INetworkRPCController networkRPCController = _localPlayer.NetworkContainer.NetworkRpcController;

			// The enums are sent as ints. The RPC is skipped when the player has no RPC
			// controller, but the local hiding and input lock below still happen.
			networkRPCController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int)weaponType, (int)hitType, damageOwnerId, weaponName, assists);

			_hudController.DeactivateHudRoot();
			_inputController.SetInputLockState(true);

			_localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
			_localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);

			_localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

			// The kill camera receives the killer id and weapon name and calls OnFinishKillCamera
			// when it ends.
			_killCamera.OnDie(damageOwnerId, weaponName, true, OnFinishKillCamera);
		}

		private void OnFinishKillCamera()
		{
			// If the round ended during the kill camera, the player stays dead with input locked
			// and the HUD hidden, and the round completion flow takes over.
			if (_gameRoundController.RoundInProgress)
			{
				SpawnPointInfo spawnPoint = _spawnPointProvider.GetRandomFreeSpawnPoint(TimeAnimationLevelOne);
				
				_playerSpawner.SpawnPlayer(_localPlayer, spawnPoint, true);
				
				IWeapon currentWeapon = _localPlayer.WeaponsContainer.CurrentWeapon;
				// Any aim on the current weapon is stopped after respawn; a null weapon is
				// skipped.
				currentWeapon?.AimBehavior.StopAim();

				_inputController.SetInputLockState(false);
				_hudController.ActivateHudRoot();
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			_playerInfoController.CustomUpdate(deltaTime);
		}

		/// <summary>
		/// Releases the event bindings and the player info controller, and unsubscribes from OnDie
		/// so a later death no longer runs this mode's handler.
		/// </summary>
		public void Dispose()
		{
			_container.Resolve<IGameEventsBinder>().Dispose();
			_playerInfoController.Dispose();

			_localPlayer.Model.OnDie -= PlayerModelOnOnDie;
		}
	}
}
