/*
 * Sets up the game scene. It builds a Zenject container for the scene, binds the scene's services
 * to it, then resolves and starts them in a fixed order. Initialization first registers
 * interface-to-implementation bindings, most as single shared instances. It then builds the window
 * state machine and settings controllers by hand and pairs controllers with their views from the
 * scene's GameMonoBehaviorStorage. Next it loads JSON data, creates the local player, wires
 * remote-player creation, exit and disconnect handling, and registers the running services with
 * the inherited UnityEventMediator. When the scene logic raises OnExit, the class saves daily task
 * progress, fades out, loads the next scene and disposes itself through Dispose, which tears down
 * services from the same container.
 */
using System;
using GameCore.Currency;
using GameCore.Currency.Interfaces;
using GameCore.Enums;
using GameCore.Game.AliveCounterBehavior.Implementations;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.BattlePerfomace.Controllers;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.BattleResults.Controllers;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Controllers;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.CameraShaker.Controllers;
using GameCore.Game.CameraShaker.Interfaces;
using GameCore.Game.CameraShaker.Views;
using GameCore.Game.Characters.AidKits.Controllers;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Armor.Controllers;
using GameCore.Game.Characters.Armor.Interfaces;
using GameCore.Game.Characters.Bots.BotManagerUi.Controllers;
using GameCore.Game.Characters.Bots.BotManagerUi.Interfaces;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Implementations;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using GameCore.Game.Characters.Bots.Implementations;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Bots.Sync;
using GameCore.Game.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Characters.Bullets;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Characters.CharacterEvents;
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.CharacterStorage;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Builders;
using GameCore.Game.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Characters.Decals;
using GameCore.Game.Characters.Decals.Interfaces;
using GameCore.Game.Characters.Player.Controller;
using GameCore.Game.Characters.Player.Controller.Builders;
using GameCore.Game.Characters.Player.Controller.Factories;
using GameCore.Game.Characters.Player.HittingScreenDrawable.Controllers;
using GameCore.Game.Characters.Player.HittingScreenDrawable.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Builders;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.Characters.Weapons.Ammo.Controllers;
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Controllers;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.CrosshairHit.Controllers;
using GameCore.Game.CrosshairHit.Interfaces;
using GameCore.Game.DamageIndicator.Controllers;
using GameCore.Game.DeathArea.Controllers;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.DropItems.Implementations;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.EntitiesBuilders.Builders;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.FollowingCamera.Controllers;
using GameCore.Game.FollowingCamera.Interfaces;
using GameCore.Game.FollowingCamera.Views;
using GameCore.Game.GameEventsInfo.Controllers;
using GameCore.Game.GameEventsInfo.Interfaces;
using GameCore.Game.GameModeStates.Interfaces;
using GameCore.Game.GameObjectParentStorage.Controllers;
using GameCore.Game.GameObjectParentStorage.Interfaces;
using GameCore.Game.GameRound.Controller;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Controllers;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.HudController.Controllers;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.KillCamera.Controller;
using GameCore.Game.KillCamera.Interface;
using GameCore.Game.Landing.Parachute.Controllers.Factories;
using GameCore.Game.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Map.FullScreen.Controllers;
using GameCore.Game.Map.FullScreen.Interfaces;
using GameCore.Game.Map.Radar.Controller;
using GameCore.Game.Map.Radar.Interfaces;
using GameCore.Game.PlayersTable.Controllers;
using GameCore.Game.PlayersTable.Interfaces;
using GameCore.Game.Pool;
using GameCore.Game.Pool.Interfaces;
using GameCore.Game.SpawnPoints.Containers;
using GameCore.Game.SpawnPoints.Containers.Interfaces;
using GameCore.Game.SpawnPoints.Controllers;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Game.TabMenu.Controllers;
using GameCore.Game.TabMenu.Interfaces;
using GameCore.Game.UiLayoutDataProvider.Implementations;
using GameCore.Game.UiLayoutDataProvider.Interfaces;
using GameCore.Game.WalkingCamera.Controllers;
using GameCore.Game.WalkingCamera.Interfaces;
using GameCore.Game.WalkingCamera.View;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Lobby.MapInfoDataProvider.Controllers;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Login.Controllers;
using GameCore.Login.Interfaces;
using GameCore.Shared;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Implementations;
using General.AnalyticsEvents.Interfaces;
using General.AudioController.Controllers;
using General.AudioController.Interfaces;
using General.DailyTasks.General.Controllers;
using General.DailyTasks.General.Interfaces;
using General.MessageBox.Controllers;
using General.MessageBox.Interfaces;
using General.SceneNavigation.Interfaces;
using General.ScreenFade.Controllers;
using General.ScreenFade.Interfaces;
using General.SettingsWindow.Controllers;
using General.SettingsWindow.Interfaces;
using General.UnityEventMediator;
using General.WindowController.Controllers;
using General.WindowController.Interfaces;
using General.WindowFSM.Controllers;
using General.WindowFSM.Interfaces;
using MVC;
using Network.Interfaces;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.Localization.Interfaces;
using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;
using Shared.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Infrastructures
{
	/// <summary>
	/// Lives for one game scene. Initialization must run before Dispose, because Dispose resolves
	/// services from the container that Initialization filled and uses the game mode state it
	/// stores.
	/// </summary>
	public class GameInfrastructure : BaseInfrastructure
	{
		/// <summary>
		/// Scene-level container created in the constructor. Every Resolve in this class goes
		/// through it, so an AsSingle binding returns the same instance here, in the OnExit handler
		/// and in Dispose.
		/// </summary>
		private readonly DiContainer _container;

		/// <summary>
		/// Built near the end of Initialization from the room's game mode and the local player,
		/// registered with the mediator, and disposed last in Dispose. It stays null until
		/// Initialization reaches that step.
		/// </summary>
		private IGameModeState _currentGameModeState;

		/// <summary>
		/// The base class gets the IUnityAPI resolved from the shared container, not from the scene
		/// container created below.
		/// </summary>
		public GameInfrastructure(SharedContainer sharedContainer) : 
			base(sharedContainer.Container.Resolve<IUnityAPI>()) 
		{
			// A fresh container for this scene, so the bindings made in Initialization do not go
			// into the shared container.
			_container = new DiContainer();
			// SharedData, INetworkRoomDataProvider, ISceneNavigation and the other types that are
			// resolved below but never bound in this class depend on what this call gives the new
			// container. Without it those Resolve calls would find no binding.
			sharedContainer.Inject(_container);
		}

		/// <summary>
		/// The order inside this method matters. All bindings come before the first Resolve that
		/// needs them. Controllers are paired with views before data is loaded, and the player is
		/// built before the builders that take it.
		/// </summary>
		public override void Initialization()
		{
			// FindObjectOfType returns null when the scene has no GameMonoBehaviorStorage. The
			// first member access on it, at the view bindings below, would then throw, so the
			// scene must contain one.
			GameMonoBehaviorStorage gameMonoBehaviorStorage = 
				UnityEngine.Object.FindObjectOfType<GameMonoBehaviorStorage>();
			
			// General
			_container.Bind<GameMonoBehaviorStorage>().FromInstance(gameMonoBehaviorStorage);
			// AsSingle makes the container create one instance on first Resolve and return that
			// same instance afterwards. That is why a controller resolved for view binding here is
			// the same one later initialized and registered with the mediator.
			_container.Bind<IAudioController>().To<AudioController>().AsSingle();
			_container.Bind<ICurrencyStorage>().To<CurrencyStorage>().AsSingle();
			// Binds the mediator instance inherited from the base class, so services that take
			// IUnityEventMediator share the object that the Register calls at the end of
			// Initialization use.
			_container.Bind<IUnityEventMediator>().FromInstance(UnityEventMediator);
			_container.Bind<IInputController>().To<InputController>().AsSingle();

			// Player
			_container.Bind<IPlayerFactory>().To<PlayerFactory>().AsSingle();
			// The views factory and the player builder are used together below: the factory makes
			// the local network view from the skin name, then the builder makes the player from
			// that view and the nickname.
			_container.Bind<IPlayerViewsFactory>().To<PlayerViewsFactory>().AsSingle();
			_container.Bind<IPlayerBuilder>().To<PlayerBuilder>().AsSingle();
			_container.Bind<ICharactersStorage>().To<CharactersStorage>().AsSingle();
			_container.Bind<ICharacterEvents>().To<CharacterEvents>().AsSingle();
			// The event binder and the CharacterEvents service are separate bindings. The binder's
			// Bind runs before CharacterEvents.Initialize further down.
			_container.Bind<ICharacterEventsBinder>().To<CharacterEventBinder>().AsSingle();

			// Containers
			_container.Bind<IAvatarsContainerBuilder>().To<AvatarsContainerBuilder>().AsSingle();
			// These container builders are bound but never resolved in this method. They are
			// created only if some other resolved service asks for them.
			_container.Bind<IWeaponsContainerBuilder>().To<WeaponsContainerBuilder>().AsSingle();
			_container.Bind<IPlayerNetworkContainerBuilder>()
				.To<PlayerNetworkContainerBuilder>().AsSingle();
			
			//Spawn
			_container.Bind<IPlayerSpawnerBehavior>().To<PlayerSpawnerBehavior>().AsSingle();
			// DecalController is bound under the spawn group but later gets its scene view and is
			// registered with the mediator like the other controllers.
			_container.Bind<IDecalController>().To<DecalController>().AsSingle();
			
			// Bullets
			_container.Bind<IBulletFactory>().To<BulletFactory>().AsSingle();

			// Weapons
			_container.Bind<IWeaponDataProvider>().To<WeaponDataProvider>().AsSingle();
			// WeaponDataProvider is loaded from its JSON path later in this method, after every
			// binding is in place.
			_container.Bind<IWeaponFactory>().To<WeaponFactory>().AsSingle();
			
			// Pool
			_container.Bind<IPoolWrapper>().To<PoolWrapper>().AsSingle();
			
			// GameScene
			_container.Bind<IGameSceneLogic>().To<GameSceneLogic>().AsSingle();
			// GameObjectParentStorage later creates the two named parent objects at the end of
			// Initialization.
			_container.Bind<IGameObjectParentStorage>().To<GameObjectParentStorage>().AsSingle();
			_container.Bind<IPlayersTableController>().To<PlayersTableController>().AsSingle();
			_container.Bind<IGameEventsInfoController>().To<GameEventsInfoController>().AsSingle();
			_container.Bind<IScreenFadeController>().To<ScreenFadeController>().AsSingle();
			_container.Bind<IHudController>().To<HudController>().AsSingle();
			_container.Bind<IHittingScreenDrawable>().To<HittingScreenController>().AsSingle();
			_container.Bind<IMessageBox>().To<MessageBoxController>().AsSingle();
			_container.Bind<IGameRoundController>().To<GameRoundController>().AsSingle();
			_container.Bind<IGameRoundLandingAreaController>().To<GameRoundLandingAreaController>().AsSingle();
			// GameSceneBuilder.Build runs after the local player, HUD and disconnect handling have
			// been built.
			_container.Bind<IGameSceneBuilder>().To<GameSceneBuilder>().AsSingle();
			
			// MapInfo
			_container.Bind<IMapInfoDataProvider>().To<MapInfoDataProvider>().AsSingle();
			
			// CameraControllerSwitcher
			_container.Bind<ICameraControllerSwitcher>().To<CameraControllerSwitcher>().AsSingle();
			// Both sides are written with their full namespaces. The implementation's namespace is
			// not in the using list, and the interface's namespace differs from the other
			// CameraControllerSwitcher ones. Dispose resolves this same binding by its short
			// interface name.
			_container.Bind<Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders.
				ICameraControllerSwitcherBuilder>().To<GameCore.Game.CameraControllerSwitcher.
					Controllers.Builders.CameraControllerSwitcherBuilder>().AsSingle();
			
			// Landing
			_container.Bind<IParachuteFactory>().To<ParachuteFactory>().AsSingle();
			
			// Bots
			_container.Bind<IBotFactory>().To<BotFactory>().AsSingle();
			_container.Bind<IBotViewsFactory>().To<BotViewsFactory>().AsSingle();
			// Bot spawning, management, naming and syncing are all single instances, so the sender
			// and receiver bound here are the ones whose events are bound later and disposed in
			// Dispose.
			_container.Bind<IBotSpawner>().To<BotSpawner>().AsSingle();
			_container.Bind<IBotManager>().To<BotManager>().AsSingle();
			_container.Bind<IBotBuilder>().To<BotBuilder>().AsSingle();
			_container.Bind<IBotMediator>().To<BotMediator>().AsSingle();
			_container.Bind<IBotNamesProvider>().To<BotNamesProvider>().AsSingle();
			_container.Bind<IBotManagerUi>().To<BotManagerUiController>().AsSingle();
			_container.Bind<ITabMenuController>().To<TabMenuController>().AsSingle();
			_container.Bind<IBotSyncSender>().To<BotSyncSender>().AsSingle();
			// The sync sender is also registered with the mediator at the end of Initialization.
			// The receiver is only bound to its receive events.
			_container.Bind<IBotSyncReceiver>().To<BotSyncReceiver>().AsSingle();
			
			// Drop Items
			_container.Bind<IDropItemFactory>().To<DropItemFactory>().AsSingle();
			// The drop item sync manager is initialized later. It and the mediator are disposed in
			// Dispose, while the factory and spawner are not disposed there.
			_container.Bind<IDropItemSyncManager>().To<DropItemSyncManager>().AsSingle();
			_container.Bind<IDropItemMediator>().To<DropItemMediator>().AsSingle();
			_container.Bind<IDropItemSpawner>().To<DropItemSpawner>().AsSingle();
			
			// Battle Results
			_container.Bind<IBattleResultsController>().To<BattleResultsController>().AsSingle();
			// Both battle result controllers are later paired with their own views from the
			// storage.
			_container.Bind<IBattleResultsPerson>().To<BattleResultsPersonController>().AsSingle();
			
			_container.Bind<IInventoryFactory>().To<InventoryFactory>().AsSingle();
			_container.Bind<IInventoryItemFactory>().To<InventoryItemFactory>().AsSingle();
			_container.Bind<IAmmoFactory>().To<AmmoFactory>().AsSingle();
			_container.Bind<IAmmoDataProvider>().To<AmmoDataProvider>().AsSingle();
			// InventoryWindowController is later bound to its view and then initialized with the
			// local player's inventory.
			_container.Bind<IInventoryWindow>().To<InventoryWindowController>().AsSingle();
			
			// Windows
			var windowController = new WindowControllerGame<EGameWindowType>();
			// The window controller is built by hand and bound FromInstance, so the GameWindowFsm
			// constructed below resolves this exact object.
			_container.Bind<IWindowController<EGameWindowType>>().FromInstance(windowController);
			// Windows section continues with the backpack window controller, later paired with
			// TakeBackpackWindowView.
			_container.Bind<ITakeBackpackWindowController>().To<TakeBackpackWindowController>().AsSingle();
			
			// CrosshairHit it's for drawing the hit
			_container.Bind<ICrosshairHitController>().To<CrosshairHitController>().AsSingle();
			
			// CameraShaker
			_container.Bind<ICameraShaker>().To<CameraShaker>().AsSingle();
			
			// AliveCounterBehavior
			_container.Bind<IAliveCounterBehavior>().To<AliveCounterBehavior>().AsSingle();

			// Spawn Point Providers
			_container.Bind<ISpawnPointProviderPlayer>().To<SpawnPointProviderPlayerController>().AsSingle();
			// Each spawn point provider gets its own scene view below. The providers container is
			// initialized only after all five views are bound.
			_container.Bind<ISpawnPointProviderDropItem>().To<SpawnPointProviderDropItemController>().AsSingle();
			_container.Bind<ISpawnPointProviderAirplane>().To<SpawnPointProviderAirplaneController>().AsSingle();
			_container.Bind<ISpawnPointProviderLandingArea>().To<SpawnPointProviderLandingAreaController>().AsSingle();
			_container.Bind<ISpawnPointProviderWalkingCamera>().To<SpawnPointProviderWalkingCameraController>().AsSingle();
			// SpawnPointProvidersContainer.Initialize is called after the provider view bindings.
			_container.Bind<ISpawnPointProvidersContainer>().To<SpawnPointProvidersContainer>().AsSingle();
			
			//Battle Perfomance
			_container.Bind<IBattlePerfomanceController>().To<BattlePerfomanceController>().AsSingle();
			
			// Death Area
			_container.Bind<IDeathAreaController>().To<DeathAreaController>().AsSingle();
			
			// AnalyticsEvents
			_container.Bind<IAnalyticsEvents>().To<AnalyticsEvents>().AsSingle();
			
			// Radar
			_container.Bind<IRadar>().To<RadarController>().AsSingle();
			// Radar and full screen map are each bound, paired with a view, registered with the
			// mediator and disposed in Dispose.
			_container.Bind<IFullScreenMap>().To<FullScreenMapController>().AsSingle();
			
			// Bot dispersion data is loaded from its JSON path later, like the other data
			// providers.
			_container.Bind<IBotsDispersionDataProvider>().To<BotsDispersionDataProvider>().AsSingle();
			// WeaponDefaultSelector is initialized with the local player once that player exists.
			_container.Bind<IWeaponDefaultSelector>().To<WeaponDefaultSelector>().AsSingle();
			
			// KillCamera
			_container.Bind<IKillCameraController>().To<KillCameraController>().AsSingle();
			
			// WalkingCamera
			_container.Bind<IWalkingCamera>().To<WalkingCameraController>().AsSingle();
			
			// FollowingCamera
			_container.Bind<IFollowingCamera>().To<FollowingCameraController>().AsSingle();
			
			//UiLayoutDataProvider
			_container.Bind<IUiLayoutDataProvider>().To<UiLayoutDataProvider>().AsSingle();
			
			// DamageIncator
			_container.Bind<IDamageIndicator>().To<DamageIndicatorController>().AsSingle();
			
			// Builders
			_container.Bind<IHudControllerBuilder>().To<HudControllerBuilder>().AsSingle();
			// The implementation bound to INetworkDisconnectBuilder is GameNetworkRulesBuilder,
			// and it is resolved later under the name gameNetworkRulesBuilder.
			_container.Bind<INetworkDisconnectBuilder>().To<GameNetworkRulesBuilder>().AsSingle();
			// WindowControllerBuilder.Build runs after the window controller and FSM are in the
			// container.
			_container.Bind<IWindowControllerBuilder>().To<WindowControllerBuilder>().AsSingle();
			// The audio controller builder is built after data loading and disposed in Dispose.
			_container.Bind<IAudioControllerBuilder>().To<AudioControllerBuilder>().AsSingle();
			// The disconnect event builder is built with the player, and its Diconnect method
			// later becomes the disconnect observer's callback.
			_container.Bind<IDisconnectEventBuilder>().To<DisconnectEventBuilder>().AsSingle();
			// Only BuildGameModeState is called on this builder, near the end of Initialization.
			_container.Bind<IGameModeStateBuilder>().To<GameModeStateBuilder>().AsSingle();
			_container.Bind<ITabMenuBuilder>().To<TabMenuBuilder>().AsSingle();
			_container.Bind<IWalkingCameraBuilder>().To<WalkingCameraBuilder>().AsSingle();
			_container.Bind<IUiLayoutDataProviderBuilder>().To<UiLayoutDataProviderBuilder>().AsSingle();
			_container.Bind<IMapBuilder>().To<MapBuilder>().AsSingle();
			// These providers and storages are grouped under Builders but are data sources:
			// several of them are loaded or initialized later from JSON paths.
			_container.Bind<IDeathAreaDataProvider>().To<DeathAreaDataProvider>().AsSingle();
			// The nickname validator is passed by hand into the general settings controller below,
			// so this binding must exist before that constructor runs.
			_container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();
			_container.Bind<IDailyTasksDataProvider>().To<DailyTasksDataProvider>().AsSingle();
			_container.Bind<IDailyTasksProgressStorage>().To<DailyTasksProgressStorage>().AsSingle();
			// Aid kit and armor data providers are loaded from JSON later, while their factories
			// are only bound here.
			_container.Bind<IAidKitsDataProvider>().To<AidKitsDataProvider>().AsSingle();
			_container.Bind<IAidKitsFactory>().To<AidKitsFactory>().AsSingle();
			// The weapon selector builder is built with the player and disposed in Dispose.
			_container.Bind<IWeaponSelectorBuilder>().To<WeaponSelectorBuilder>().AsSingle();
			_container.Bind<IArmorDataProvider>().To<ArmorDataProvider>().AsSingle();
			// The armor factory is the last binding. Every Resolve after it can rely on all the
			// bindings above.
			_container.Bind<IArmorFactory>().To<ArmorFactory>().AsSingle();

			// FSM
			var gameWindowFsm = new GameWindowFsm(
				_container.Resolve<IWindowController<EGameWindowType>>(), 
				_container.Resolve<IInputController>());
			// The FSM is built by hand after the bindings because it needs the already resolved
			// window controller and input controller. Binding it FromInstance lets the settings
			// controllers below share it.
			_container.Bind<IWindowFSM<EGameWindowType>>().FromInstance(gameWindowFsm);
			
			// Settings
			var settingsGeneralController = new SettingsGeneralController<EGameWindowType>(
				gameWindowFsm,
				_container.Resolve<INicknameValidator>(),
				_container.Resolve<SharedData>(),
				_container.Resolve<IAudioController>(), 
				_container.Resolve<IAnalyticsEvents>());
			// FromInstance keeps the hand-built settings controller as the one resolved later for
			// view binding and Initialize.
			_container.Bind<ISettingsGeneralController<EGameWindowType>>()
				.FromInstance(settingsGeneralController);
			
			// Built like the general settings controller, with the same FSM, audio controller and
			// SharedData.
			var settingsControlsController = new SettingsControlsController<EGameWindowType>(
				gameWindowFsm, 
				_container.Resolve<IAudioController>(), 
				_container.Resolve<SharedData>());
			// Bound the same way so the view binding below pairs this instance with
			// SettingsControlsView.
			_container.Bind<ISettingsControlsController<EGameWindowType>>()
				.FromInstance(settingsControlsController);
			
			// Mvc
			BinderExtension.Bind(_container.Resolve<IInputController>(), 
				gameMonoBehaviorStorage.InputControllerView);
			
			// Each Bind pairs a controller resolved from the container with its view from the
			// storage. Because the bindings are single instances, later Resolve calls reach the
			// same controller that now has a view.
			BinderExtension.Bind(_container.Resolve<IGameSceneLogic>(), 
				gameMonoBehaviorStorage.GameSceneLogicView);

			// The players table controller gets its view here and is disposed in Dispose.
			BinderExtension.Bind(_container.Resolve<IPlayersTableController>(), 
				gameMonoBehaviorStorage.PlayersTableControllerView);

			// This controller is paired with its view before LoadGameEventIcons runs later in this
			// method.
			BinderExtension.Bind(_container.Resolve<IGameEventsInfoController>(), 
				gameMonoBehaviorStorage.GameEventsInfoView);

			// The decal controller is bound to its view here and later registered with the
			// mediator.
			BinderExtension.Bind(_container.Resolve<IDecalController>(), 
				gameMonoBehaviorStorage.DecalControllerView);

			// The screen fade controller gets its view here. The OnExit handler later resolves the
			// same instance to run BeginFastFade.
			BinderExtension.Bind(_container.Resolve<IScreenFadeController>(), 
				gameMonoBehaviorStorage.ScreenFadeView);

			// The HUD controller gets its view before the HUD builder runs with the player.
			BinderExtension.Bind(_container.Resolve<IHudController>(), 
				gameMonoBehaviorStorage.HudControllerView);

			// The hitting screen controller is bound through its IHittingScreenDrawable interface.
			BinderExtension.Bind(_container.Resolve<IHittingScreenDrawable>(),
				gameMonoBehaviorStorage.HittingScreenControllerView);

			// The message box controller gets its view here.
			BinderExtension.Bind(_container.Resolve<IMessageBox>(), 
				gameMonoBehaviorStorage.MessageBoxControllerView);

			// The round controller is paired with the timer view. The landing area controller
			// below gets a separate timer view.
			BinderExtension.Bind(_container.Resolve<IGameRoundController>(),		
				gameMonoBehaviorStorage.GameRoundTimerView);

			// The landing area controller gets GameRoundLandingAreaTimerView.
			BinderExtension.Bind(_container.Resolve<IGameRoundLandingAreaController>(),
				gameMonoBehaviorStorage.GameRoundLandingAreaTimerView);

			// The tab menu controller gets its view before TabMenuBuilder.Build.
			BinderExtension.Bind(_container.Resolve<ITabMenuController>(), 
				gameMonoBehaviorStorage.TabMenuControllerView);

			// The battle results controller is paired with BattleResultsView.
			BinderExtension.Bind(_container.Resolve<IBattleResultsController>(), 
				gameMonoBehaviorStorage.BattleResultsView);

			// The per-person battle results controller is paired with BattleResultsPersonView.
			BinderExtension.Bind(_container.Resolve<IBattleResultsPerson>(), 
				gameMonoBehaviorStorage.BattleResultsPersonView);

			// The inventory window gets its view here, before it is initialized with the player's
			// inventory.
			BinderExtension.Bind(_container.Resolve<IInventoryWindow>(), 
				gameMonoBehaviorStorage.InventoryWindowView);

			// The backpack window controller is paired with TakeBackpackWindowView.
			BinderExtension.Bind(_container.Resolve<ITakeBackpackWindowController>(), 
				gameMonoBehaviorStorage.TakeBackpackWindowView);

			// Each of the five spawn point providers is paired with its own view from the storage.
			BinderExtension.Bind(_container.Resolve<ISpawnPointProviderPlayer>(), 
				gameMonoBehaviorStorage.SpawnPointProviderPlayerView);
			
			// Same pattern for the landing area provider.
			BinderExtension.Bind(_container.Resolve<ISpawnPointProviderLandingArea>(), 
				gameMonoBehaviorStorage.SpawnPointProviderLandingAreaView);
			
			// Same pattern for the drop item provider.
			BinderExtension.Bind(_container.Resolve<ISpawnPointProviderDropItem>(), 
				gameMonoBehaviorStorage.SpawnPointProviderDropItemView);
			
			// Same pattern for the airplane provider.
			BinderExtension.Bind(_container.Resolve<ISpawnPointProviderAirplane>(), 
				gameMonoBehaviorStorage.SpawnPointProviderAirplaneView);

			// The walking camera provider is the fifth. The providers container is initialized
			// only after all five are bound.
			BinderExtension.Bind(_container.Resolve<ISpawnPointProviderWalkingCamera>(),
				gameMonoBehaviorStorage.SpawnPointProviderWalkingCameraView);

			// The radar gets its view here and is later registered with the mediator.
			BinderExtension.Bind(_container.Resolve<IRadar>(),
				gameMonoBehaviorStorage.RadarView);

			// The full screen map gets its view the same way.
			BinderExtension.Bind(_container.Resolve<IFullScreenMap>(),
				gameMonoBehaviorStorage.FullScreenMapView);

			// The kill camera gets its view before it is initialized with the player.
			BinderExtension.Bind(_container.Resolve<IKillCameraController>(),	
				gameMonoBehaviorStorage.KillCameraView);

			// Camera.main needs a camera tagged MainCamera in the scene. AddComponent puts a new
			// view on that camera's GameObject, and the next two calls add theirs to the same
			// object.
			BinderExtension.Bind(_container.Resolve<ICameraShaker>(), 	
				Camera.main.gameObject.AddComponent<CameraShakerView>());

			// The walking camera view is added to the main camera's GameObject.
			BinderExtension.Bind(_container.Resolve<IWalkingCamera>(), 
				Camera.main.gameObject.AddComponent<WalkingCameraView>());
				
			// The following camera view is added to the same GameObject.
			BinderExtension.Bind(_container.Resolve<IFollowingCamera>(),
				Camera.main.gameObject.AddComponent<FollowingCameraView>());
			
			// The damage indicator gets its view before it is initialized with the player.
			BinderExtension.Bind(_container.Resolve<IDamageIndicator>(), 
				gameMonoBehaviorStorage.DamageIndicatorView);
			
			// The bot manager UI gets its view before Initialization is called on it.
			BinderExtension.Bind(_container.Resolve<IBotManagerUi>(), gameMonoBehaviorStorage.BotManagerUiView);
			
			// The hand-built settings controllers get their views here, after their FromInstance
			// bindings above.
			BinderExtension.Bind(_container.Resolve<ISettingsGeneralController<EGameWindowType>>(), 
				gameMonoBehaviorStorage.SettingsGeneralView);
			
			// The controls settings controller is paired with SettingsControlsView.
			BinderExtension.Bind(_container.Resolve<ISettingsControlsController<EGameWindowType>>(), 
				gameMonoBehaviorStorage.SettingsControlsView);
			
			// Network
			var networkRoomDataProvider = _container.Resolve<INetworkRoomDataProvider>();

			// Data
			var sharedData = _container.Resolve<SharedData>();
			
			// CurrencyStorage
			var currencyStorage = _container.Resolve<ICurrencyStorage>();
			// Currency is loaded before any player or HUD is built, so those see the stored
			// amounts.
			currencyStorage.Load();
			
			// Weapon Data
			var weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
			// Each provider takes a resource path. Loading happens after the view bindings and
			// before the builders and Initialize calls that read this data.
			weaponDataProvider.LoadData("Jsons/Weapons");
			
			// MapData
			var mapInfoDataProvider = _container.Resolve<IMapInfoDataProvider>();
			// Map info is loaded from its own path.
			mapInfoDataProvider.LoadData("Jsons/MapsInfo");
			
			// AmmoData
			var ammoDataProvider = _container.Resolve<IAmmoDataProvider>();
			// Ammo data is loaded from its own path.
			ammoDataProvider.LoadData("Jsons/Ammo");
			
			// DeathArea
			var deathAreaDataProvider = _container.Resolve<IDeathAreaDataProvider>();
			// Death area data is loaded from its own path.
			deathAreaDataProvider.LoadData("Jsons/DeathArea");

			var botNamesProvider = _container.Resolve<IBotNamesProvider>();
			// Bot names are loaded from their own path.
			botNamesProvider.LoadData("Jsons/BotNames");
			
			// UiLayoutDataProvider
			var uiLayoutDataProvider = _container.Resolve<IUiLayoutDataProvider>();
			// This path is passed with a trailing slash, as written.
			uiLayoutDataProvider.LoadData("Jsons/UiLayout/");
			
			var botsDispersionDataProvider = _container.Resolve<IBotsDispersionDataProvider>();
			// Bot dispersion data is loaded from its own path.
			botsDispersionDataProvider.LoadData("Jsons/BotsDispersions");

			var dailyTasksDataProvider = _container.Resolve<IDailyTasksDataProvider>();
			// Daily task data is loaded before the progress storage is initialized further down.
			dailyTasksDataProvider.LoadData("Jsons/DailyTasks");

			var aidKitsDataProvider = _container.Resolve<IAidKitsDataProvider>();
			// Aid kit data is loaded from its own path.
			aidKitsDataProvider.LoadData("Jsons/AidKits");

			var armorDataProvider = _container.Resolve<IArmorDataProvider>();
			// Armor data is the last JSON load before the setup calls.
			armorDataProvider.LoadData("Jsons/Armor");
			
			var gameEventsInfoController = _container.Resolve<IGameEventsInfoController>();
			// Icons are loaded after the controller was paired with its view.
			gameEventsInfoController.LoadGameEventIcons();
			
			var audioControllerBuilder = _container.Resolve<IAudioControllerBuilder>();
			// The audio setup builder runs once here and is disposed in Dispose.
			audioControllerBuilder.Build();
			
			var analyticsEvents = _container.Resolve<IAnalyticsEvents>();
			// Initialize comes before SetBattleData so the battle data goes to an initialized
			// analytics service. The room name, skin and games count are read from the network
			// provider and SharedData resolved above.
			analyticsEvents.Initialize();
			analyticsEvents.SetBattleData(
				networkRoomDataProvider.GetRoomName(), 
				sharedData.SkinName, 
				sharedData.GamesCount, 
				EBattleFinishMap.GameOne);
			
			// This local is the spawn point providers container, separate from the _container
			// field. Its Initialize runs only after all five provider views are bound.
			var container = _container.Resolve<ISpawnPointProvidersContainer>();
			container.Initialize();
			
			var playerBuilder = _container.Resolve<IPlayerBuilder>();
			// The local view is made from the skin in SharedData, then the builder makes the local
			// player from the nickname and that view. The player is passed to most builders and
			// Initialize calls below.
			var playerView = _container.Resolve<IPlayerViewsFactory>().CreateLocalViewNetwork(sharedData.SkinName);
			var player = playerBuilder.BuildLocalPlayer(sharedData.PlayerNickname, playerView);
			
			// The two corner positions are read once from the storage transforms and passed to the
			// map builder later.
			var mapPointNorthEast = gameMonoBehaviorStorage.MapPointNorthEast.position;
			var mapPointSouthWest = gameMonoBehaviorStorage.MapPointSouthWest.position;
			
			// RemoteBots
			var botSyncSender = _container.Resolve<IBotSyncSender>();
			// Bot sync events are bound for sending and receiving before the scene and HUD
			// builders run.
			botSyncSender.BindSendEvents();
			
			var botSyncReceiver = _container.Resolve<IBotSyncReceiver>();
			// The receive events are bound right after the send events.
			botSyncReceiver.BindReceiveEvents();
			
			// CharacterEvents
			var characterEventBinder = _container.Resolve<ICharacterEventsBinder>();
			// Bind runs before CharacterEvents.Initialize further down.
			characterEventBinder.Bind();

			var hudControllerBuilder = _container.Resolve<IHudControllerBuilder>();
			// The HUD builder and the disconnect builder both get the local player.
			hudControllerBuilder.Build(player);
			
			var disconnectBuilder = _container.Resolve<IDisconnectEventBuilder>();
			// The same builder instance supplies the disconnect callback set on the observer
			// later.
			disconnectBuilder.Build(player);
			
			var gameSceneBuild = _container.Resolve<IGameSceneBuilder>();
			// The scene builder runs after the player, HUD and disconnect handling exist.
			gameSceneBuild.Build();
			
			var gameNetworkRulesBuilder = _container.Resolve<INetworkDisconnectBuilder>();
			// Resolves the GameNetworkRulesBuilder bound to INetworkDisconnectBuilder.
			gameNetworkRulesBuilder.Build();
			
			var windowControllerBuilder = _container.Resolve<IWindowControllerBuilder>();
			// Built after the window controller and FSM are in the container.
			windowControllerBuilder.Build();
			
			var tabMenuBuilder = _container.Resolve<ITabMenuBuilder>();
			// Built after the tab menu controller got its view.
			tabMenuBuilder.Build();
			
			var uiLayoutDataBuilder = _container.Resolve<IUiLayoutDataProviderBuilder>();
			// Built after the layout JSON has loaded.
			uiLayoutDataBuilder.Build();
			
			var weaponSelectorBuilder = _container.Resolve<IWeaponSelectorBuilder>();
			// Built with the player. The builder is disposed in Dispose.
			weaponSelectorBuilder.Build(player);
			
			var mapBuilder = _container.Resolve<IMapBuilder>();
			// Receives the player and the two map corner positions read above.
			mapBuilder.Build(player, mapPointNorthEast, mapPointSouthWest);
			
			var dailyTasksProgressStorage = _container.Resolve<IDailyTasksProgressStorage>();
			// Initialized after the daily task data has loaded. The OnExit handler saves this same
			// storage.
			dailyTasksProgressStorage.Initialization();
			
			var inventoryWindow = _container.Resolve<IInventoryWindow>();
			// Initialized with the local player's inventory.
			inventoryWindow.Initialize(
				player.Inventory);

			var aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
			// The alive counter is initialized here and registered with the mediator at the end.
			aliveCounterBehavior.Initialize();
			
			var killCameraController = _container.Resolve<IKillCameraController>();
			// The kill camera and the damage indicator each take the local player.
			killCameraController.Initialize(player);

			var damageIndicatorController = _container.Resolve<IDamageIndicator>();
			// The damage indicator is initialized with the player after its view was bound.
			damageIndicatorController.Initialize(player);
			
			// Selectors
			var weaponDefaultSelector = _container.Resolve<IWeaponDefaultSelector>();
			// The default weapon selector is initialized with the player.
			weaponDefaultSelector.Initialize(player);
			
			var dropItemSyncManager = _container.Resolve<IDropItemSyncManager>();
			// Drop item sync is initialized here and disposed in Dispose.
			dropItemSyncManager.Initialize();
			
			var crosshairHitController = _container.Resolve<ICrosshairHitController>();
			// The crosshair hit controller is initialized here and registered with the mediator at
			// the end.
			crosshairHitController.Inititalize();
			
			var characterEvents = _container.Resolve<ICharacterEvents>();
			// Called after characterEventBinder.Bind above.
			characterEvents.Initialize();
			
			var botManagerUi = _container.Resolve<IBotManagerUi>();
			// The bot manager UI is initialized after its view was bound.
			botManagerUi.Initialization();
			
			var walkingCameraController = _container.Resolve<IWalkingCamera>();
			// The walking camera is initialized with the player.
			walkingCameraController.Initialize(player);
			
			var settingsGeneralController1 = _container.Resolve<ISettingsGeneralController<EGameWindowType>>();
			// Resolves the hand-built general settings instance bound FromInstance, the same one
			// that already has its view.
			settingsGeneralController1.Initialize();
			
			var battlePerfomanceController = _container.Resolve<IBattlePerfomanceController>();
			// Counting starts here, and the controller is registered with the mediator at the end.
			battlePerfomanceController.StartPerfomanceCounting();

			// Network Interactions
			var networkPlayerCreatedProvider = _container.Resolve<INetworkPlayerCreatedProvider>();
			// The builder's method is passed as a callback, so the provider can build a remote
			// player each time it reports a new network player. The provider is disposed in
			// Dispose.
			networkPlayerCreatedProvider.Subscribe(playerBuilder.BuildRemotePlayerNotReturn);
			
			var gameSceneLogic = _container.Resolve<IGameSceneLogic>();
			// Exit runs in order: save daily task progress, start a fast fade, and only when the
			// fade calls back, pick and load the next scene and dispose this infrastructure.
			gameSceneLogic.OnExit += () =>
			{
				dailyTasksProgressStorage.SaveTasks();
				
				var screenFadeController = _container.Resolve<IScreenFadeController>();
				screenFadeController.BeginFastFade(() =>
				{
					// If the restart data controller reports HasData, the next scene is Login;
					// otherwise it is Lobby. For example, HasData false loads Lobby.
					var sceneType = _container.Resolve<ISharedRestartGameDataController>().HasData
						? ESceneType.Login 
						: ESceneType.Lobby;
					
					var sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
					// LoadSceneAsync starts the load, and Dispose on the next line runs right
					// after that call returns.
					sceneNavigation.LoadSceneAsync(sceneType);
					
					// Dispose runs inside the fade callback, so the services it tears down stay
					// alive until the fade finishes.
					this.Dispose(); 
				}, false);
			};
			
			var disconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
			// The disconnect builder built with the player earlier becomes the handler the
			// observer calls on disconnect.
			disconnectObserver.SetDisconnectCallback(disconnectBuilder.Diconnect);
			
			var gameObjectParentStorage = _container.Resolve<IGameObjectParentStorage>();
			// Creates the two named parent objects at the end of setup.
			gameObjectParentStorage.CreateGameObject("_BulletsParent");
			gameObjectParentStorage.CreateGameObject("_DropItemsParent");
			
			// The game mode comes from the network room data. The state is kept in the field so it
			// can be registered below and disposed last.
			_currentGameModeState = _container.Resolve<IGameModeStateBuilder>()
				.BuildGameModeState(networkRoomDataProvider.GetGameMode(), player);
			
			// UnityEventMediator
			UnityEventMediator.Register(_container.Resolve<IWalkingCamera>());
			// Registration comes after every service above has been initialized, and uses the same
			// single instances.
			UnityEventMediator.Register(_container.Resolve<IFollowingCamera>());
			// The decal controller is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IDecalController>());
			// The screen fade controller is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IScreenFadeController>());
			// Both round controllers are registered, the general round one here and the landing
			// area one next.
			UnityEventMediator.Register(_container.Resolve<IGameRoundController>());
			// The landing area round controller is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IGameRoundLandingAreaController>());
			// Only the sync sender is registered, not the receiver.
			UnityEventMediator.Register(_container.Resolve<IBotSyncSender>());
			// The crosshair hit controller is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<ICrosshairHitController>());
			// The alive counter is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IAliveCounterBehavior>());
			// The performance controller is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IBattlePerfomanceController>());
			// The radar is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IRadar>());
			// The full screen map is registered with the mediator.
			UnityEventMediator.Register(_container.Resolve<IFullScreenMap>());
			// The scene logic is registered; its OnExit event leads to Dispose.
			UnityEventMediator.Register(_container.Resolve<IGameSceneLogic>());
			// The game mode state built above is registered last.
			UnityEventMediator.Register(_currentGameModeState);
		}

		/// <summary>
		/// Expects Initialization to have finished, because _currentGameModeState is set only near
		/// its end. Each Resolve here returns the container's single instance of that binding.
		/// </summary>
		public override void Dispose()
		{
			// The base class is disposed before the scene services.
			base.Dispose();

			// Several of the types disposed here, such as INetworkEventSystem, IIAPController,
			// INetworkProperties, IWeaponSelector, IInputBuilder and ITranslator, are not bound in
			// this class, so they come from the shared setup given to the container in the
			// constructor.
			_container.Resolve<ICameraControllerSwitcher>().Dispose();
			// The character storage is disposed next.
			_container.Resolve<ICharactersStorage>().Dispose();
			// Character events are disposed after the character storage.
			_container.Resolve<ICharacterEvents>().Dispose();
			// The input controller is disposed here.
			_container.Resolve<IInputController>().Dispose();
			// The players table controller is disposed here.
			_container.Resolve<IPlayersTableController>().Dispose();
			// The provider given the remote player callback in Initialization is disposed here.
			_container.Resolve<INetworkPlayerCreatedProvider>().Dispose();
			// The network event system is disposed here.
			_container.Resolve<INetworkEventSystem>().Dispose();
			// Both bot sync sides that bound their events in Initialization are disposed here.
			_container.Resolve<IBotSyncSender>().Dispose();
			// The bot sync receiver is disposed here.
			_container.Resolve<IBotSyncReceiver>().Dispose();
			// The bot manager UI is disposed here.
			_container.Resolve<IBotManagerUi>().Dispose();
			// The drop item sync manager and the drop item mediator are disposed here.
			_container.Resolve<IDropItemSyncManager>().Dispose();
			// The drop item mediator is disposed here.
			_container.Resolve<IDropItemMediator>().Dispose();
			// Both round controllers are disposed here.
			_container.Resolve<IGameRoundController>().Dispose();
			// The landing area round controller is disposed here.
			_container.Resolve<IGameRoundLandingAreaController>().Dispose();
			// The inventory window is disposed here.
			_container.Resolve<IInventoryWindow>().Dispose();
			// The audio controller is disposed here.
			_container.Resolve<IAudioController>().Dispose();
			// The IAP controller is disposed here.
			_container.Resolve<IIAPController>().Dispose();
			// The network properties service is disposed here.
			_container.Resolve<INetworkProperties>().Dispose();
			// The radar and the full screen map are disposed here.
			_container.Resolve<IRadar>().Dispose();
			// The full screen map is disposed here.
			_container.Resolve<IFullScreenMap>().Dispose();
			// The weapon selector is disposed here.
			_container.Resolve<IWeaponSelector>().Dispose();
			
			// The builders that were built or bound in Initialization are disposed after the
			// services.
			_container.Resolve<IAudioControllerBuilder>().Dispose();
			// The UI layout data builder is disposed here.
			_container.Resolve<IUiLayoutDataProviderBuilder>().Dispose();
			// The weapon selector builder is disposed here.
			_container.Resolve<IWeaponSelectorBuilder>().Dispose();
			// The short name resolves through the Scripts namespace using, the same binding made
			// with full names in Initialization.
			_container.Resolve<ICameraControllerSwitcherBuilder>().Dispose();
			
			// The input builder is disposed here.
			_container.Resolve<IInputBuilder>().Dispose();

			// The translator is disposed here.
			_container.Resolve<ITranslator>().Dispose();
			
			// Disposed last, after all container services.
			_currentGameModeState.Dispose();
		}
	}
}
