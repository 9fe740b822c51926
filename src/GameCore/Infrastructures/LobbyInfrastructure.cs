/*
 * Builds the lobby scene's object graph in a private Zenject container that the constructor passes
 * to the shared container's Inject, and tears it down again. Initialization runs in a fixed order.
 * It registers every controller, provider and builder, then hand-builds the window FSM and the two
 * settings controllers around one shared FSM instance. It then attaches each controller to its
 * view from the scene storage, seeds the player panel from SharedData, loads data files and
 * initializes controllers. Last, it runs the builders, gives the balance view the currency storage
 * and registers event listeners. Dispose releases the resolved instances before the base cleanup.
 */
using GameCore.Infrastructures.MonoBehaviorStorages;
using General.AudioController.Controllers;
using General.AudioController.Interfaces;
using GameCore.Currency;
using GameCore.Currency.Interfaces;
using GameCore.Lobby.RoomSelector.Controllers;
using GameCore.Lobby.RoomSelector.Interfaces;
using GameCore.Lobby.RoomCreator.Controllers;
using GameCore.Lobby.RoomCreator.Interfaces;
using GameCore.Lobby;
using GameCore.Game.Pool;
using GameCore.Game.Pool.Interfaces;
using General.StateController.Interfaces;
using General.StateController.Controllers;
using General.MessageBox.Controllers;
using General.MessageBox.Interfaces;
using GameCore.Lobby.MapSelector.Controllers;
using GameCore.Lobby.MapSelector.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Controllers;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using General.WindowController.Interfaces;
using General.WindowController.Controllers;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MainMenu.Controllers;
using GameCore.Lobby.MainMenu.Interfaces;
using General.SettingsWindow.Controllers;
using General.SettingsWindow.Interfaces;
using GameCore.Lobby.PlayerInfo;
using GameCore.Lobby.PlayerInfo.Controllers;
using GameCore.Lobby.PlayerInfo.Interfaces;
using GameCore.Lobby.Shop.Bank.Controllers;
using GameCore.Lobby.Shop.Bank.Interfaces;
using GameCore.Lobby.Shop.Skins.Controllers;
using GameCore.Lobby.Shop.Skins.Interfaces;
using GameCore.Login.Controllers;
using GameCore.Login.Interfaces;
using GameCore.Lobby.LobbyWindows.Controllers;
using GameCore.Lobby.LobbyWindows.Interfaces;
using General.WindowFSM.Controllers;
using General.WindowFSM.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Controllers;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using General.DailyTasks.Lobby.Controllers;
using General.DailyTasks.Lobby.Interfaces;
using General.DailyTasks.General.Controllers;
using General.DailyTasks.General.Interfaces;
using GameCore.Lobby.IconsDataProvider.Controllers;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using GameCore.Lobby.SelectMode.Controllers;
using GameCore.Lobby.SelectMode.Interfaces;
using General.AutoConnector.Controllers;
using General.AutoConnector.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Controllers;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using General.AnalyticsEvents.Implementations;
using General.AnalyticsEvents.Interfaces;
using GameCore.Lobby.LobbyAvatarInputController.Controllers;
using GameCore.Lobby.LobbyAvatarInputController.Interfaces;
using GameCore.Lobby.LobbyAvatarController.Implementations;
using GameCore.Lobby.LobbyAvatarController.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Builders;
using GameCore.Lobby.RoomSelector.Enums;
using GameCore.Lobby.RoomCreator.Enums;
using General.MessageBox.Enums;
using GameCore.Lobby.MapSelector.Enums;
using GameCore.Lobby.MainMenu.Enums;
using General.SettingsWindow.Enums;
using GameCore.Lobby.PlayerInfo.Enums;
using GameCore.Lobby.LobbyWindows.Enums;
using GameCore.Lobby.Shop.Bank.Enums;
using GameCore.Lobby.Shop.Skins.Enums;
using GameCore.Lobby.ItemAwardWindow.Enums;
using PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.SelectMode.Enums;
using PluginWrappers.IAPs.Interface;
using GameCore.Lobby.PurchaseInProgress.Enums;
using GameCore.Shared;
using MVC;
using General.DailyTasks.Lobby.Enums;
using Zenject;

namespace GameCore.Infrastructures
{
    /// <summary>
    /// Lobby composition root; the base class receives the IUnityAPI resolved from the shared
    /// container before the lobby container exists.
    /// </summary>
    public class LobbyInfrastructure : BaseInfrastructure
    {
        /// <summary>
        /// Lobby-only container; each AsSingle binding made here yields one instance per container,
        /// so every Resolve below and in Dispose returns the same object.
        /// </summary>
        private readonly DiContainer _container;

        public LobbyInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<Unity.API.Interfaces.IUnityAPI>())
        {
            // Inject runs before any lobby Bind, so whatever the shared container provides is in
            // place when Initialization starts resolving.
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // FindObjectOfType returns null when no active LobbyMonoBehaviourStorage is in the
            // scene, and the first view access below would then throw NullReferenceException; with
            // several, Unity returns any one of them.
            LobbyMonoBehaviourStorage lobbyStorage = UnityEngine.Object.FindObjectOfType<LobbyMonoBehaviourStorage>();

            // Bindings are only registered here; AsSingle instances are created lazily on first
            // Resolve, so the order of these Bind calls does not matter, but all of them must come
            // before the first Resolve of a type that depends on them.
            _container.Bind<IAudioController>().To<AudioController>().AsSingle();
            _container.Bind<ICurrencyStorage>().To<CurrencyStorage>().AsSingle();
            _container.Bind<IRoomSelectorController>().To<RoomSelectorController>().AsSingle();
            _container.Bind<IRoomCreatorController>().To<RoomCreatorController>().AsSingle();
            // FromInstance binds one pre-built object, so every consumer of the lobby state
            // controller or window controller shares that single instance.
            _container.Bind<IStateController<ELobbyState>>().FromInstance(new StateController<ELobbyState>());
            _container.Bind<IPoolWrapper>().To<PoolWrapper>().AsSingle();
            _container.Bind<IMessageBox>().To<MessageBoxController>().AsSingle();
            _container.Bind<IMapSelector>().To<MapSelectorController>().AsSingle();
            _container.Bind<IMapInfoDataProvider>().To<MapInfoDataProvider>().AsSingle();
            _container.Bind<IWindowController<ELobbyWindowType>>().FromInstance(new WindowControllerLobby<ELobbyWindowType>());
            _container.Bind<IMainMenu>().To<MainMenuController>().AsSingle();
            _container.Bind<ISettingsLanguageController>().To<SettingsLanguageController>().AsSingle();
            _container.Bind<ISettingsServerController>().To<SettingsServerController>().AsSingle();
            _container.Bind<ILobbyPlayerInfo>().To<LobbyPlayerInfoController>().AsSingle();
            _container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();
            _container.Bind<ILobbyWindowsController>().To<LobbyWindowsController>().AsSingle();
            _container.Bind<IShopBankController>().To<ShopBankController>().AsSingle();
            _container.Bind<IShopSkinsController>().To<ShopSkinsController>().AsSingle();
            _container.Bind<IItemAwardWindowController>().To<ItemAwardWindowController>().AsSingle();
            _container.Bind<IDailyTaskSkipMessage>().To<DailyTaskSkipMessageController>().AsSingle();
            _container.Bind<IShopIAPsDataProvider>().To<ShopIAPsDataProvider>().AsSingle();
            _container.Bind<IIconsDataProvider>().To<IconsDataProvider>().AsSingle();
            _container.Bind<ISelectModeController>().To<SelectModeController>().AsSingle();
            _container.Bind<IAutoConnector>().To<AutoConnector>().AsSingle();
            _container.Bind<IPurchaseInProgressController>().To<PurchaseInProgressController>().AsSingle();
            _container.Bind<IAnalyticsEvents>().To<AnalyticsEvents>().AsSingle();
            _container.Bind<ILobbyAvatarInputController>().To<LobbyAvatarInputController>().AsSingle();
            _container.Bind<ILobbyAvatarController>().To<LobbyAvatarController>().AsSingle();
            _container.Bind<IAudioControllerBuilder>().To<AudioControllerBuilder>().AsSingle();
            _container.Bind<IWindowControllerBuilder>().To<WindowControllerBuilder>().AsSingle();
            _container.Bind<INetworkLobbyBuilder>().To<NetworkLobbyBuilder>().AsSingle();
            _container.Bind<ISelectModeControllerBuilder>().To<SelectModeControllerBuilder>().AsSingle();
            _container.Bind<IRoomCreatorControllerBuilder>().To<RoomCreatorControllerBuilder>().AsSingle();
            _container.Bind<IDailyTasksDataProvider>().To<DailyTasksDataProvider>().AsSingle();
            _container.Bind<IDailyTaskAwardBehavior>().To<DailyTaskAwardBehavior>().AsSingle();
            _container.Bind<IDailyTasksWindowController>().To<DailyTasksWindowController>().AsSingle();
            _container.Bind<IDailyTasksProgressStorage>().To<DailyTasksProgressStorage>().AsSingle();

            // Built by hand from the resolved window controller and then bound, so the FSM wraps
            // the same WindowControllerLobby instance bound above, and the settings controllers
            // below receive this exact object.
            LobbyWindowFsm lobbyWindowFSM = new LobbyWindowFsm(_container.Resolve<IWindowController<ELobbyWindowType>>());
            _container.Bind<IWindowFSM<ELobbyWindowType>>().FromInstance(lobbyWindowFSM);

            // Constructed manually instead of through AsSingle, passing the local FSM rather than
            // resolving it; the remaining arguments are resolved singletons, so the settings
            // window shares the audio, analytics and nickname validator instances used elsewhere
            // in the lobby.
            SettingsGeneralController<ELobbyWindowType> settingsGeneralController = new SettingsGeneralController<ELobbyWindowType>(
                lobbyWindowFSM,
                _container.Resolve<INicknameValidator>(),
                _container.Resolve<SharedData>(),
                _container.Resolve<IAudioController>(),
                _container.Resolve<IAnalyticsEvents>());

            _container.Bind<ISettingsGeneralController<ELobbyWindowType>>().FromInstance(settingsGeneralController);

            // Same pattern as the general settings: the FSM instance and the audio singleton are
            // shared with the rest of the lobby.
            SettingsControlsController<ELobbyWindowType> settingsControlsController = new SettingsControlsController<ELobbyWindowType>(
                lobbyWindowFSM,
                _container.Resolve<IAudioController>(),
                _container.Resolve<SharedData>());

            _container.Bind<ISettingsControlsController<ELobbyWindowType>>().FromInstance(settingsControlsController);

            // Each Bind attaches a controller to its view component from the scene storage; these
            // run before any initialization call below, so controllers are initialized with their
            // views already attached.
            _container.Resolve<IRoomSelectorController>().Bind(lobbyStorage.RoomSelectorControllerView);
            _container.Resolve<IRoomCreatorController>().Bind(lobbyStorage.RoomCreatorControllerView);
            _container.Resolve<IMessageBox>().Bind(lobbyStorage.MessageBoxControllerView);
            _container.Resolve<IMapSelector>().Bind(lobbyStorage.MapSelectorControllerView);
            _container.Resolve<IMainMenu>().Bind(lobbyStorage.MainMenuView);
            _container.Resolve<ISettingsGeneralController<ELobbyWindowType>>().Bind(lobbyStorage.SettingsGeneralView);
            _container.Resolve<ISettingsLanguageController>().Bind(lobbyStorage.SettingsLanguageView);
            _container.Resolve<ISettingsServerController>().Bind(lobbyStorage.SettingsServerView);
            _container.Resolve<ISettingsControlsController<ELobbyWindowType>>().Bind(lobbyStorage.SettingsControlsView);
            _container.Resolve<ILobbyPlayerInfo>().Bind(lobbyStorage.LobbyPlayerInfoView);
            _container.Resolve<ILobbyWindowsController>().Bind(lobbyStorage.LobbyWindowsView);
            _container.Resolve<IShopBankController>().Bind(lobbyStorage.ShopBankView);
            _container.Resolve<IShopSkinsController>().Bind(lobbyStorage.ShopSkinsView);
            _container.Resolve<IItemAwardWindowController>().Bind(lobbyStorage.ItemAwardWindowView);
            _container.Resolve<ISelectModeController>().Bind(lobbyStorage.SelectModeView);
            _container.Resolve<IPurchaseInProgressController>().Bind(lobbyStorage.PurchaseInProgressView);
            _container.Resolve<ILobbyAvatarInputController>().Bind(lobbyStorage.LobbyAvatarInputView);
            _container.Resolve<IDailyTasksWindowController>().Bind(lobbyStorage.DailyTasksWindowView);
            _container.Resolve<IDailyTaskSkipMessage>().Bind(lobbyStorage.DailyTaskSkipMessageView);

            // Seeds the player panel before data loading; the danger shown is the sum of the two
            // stored parts, e.g. an absolute 120 and a fixed 30 give 150.
            ILobbyPlayerInfo lobbyPlayerInfo = _container.Resolve<ILobbyPlayerInfo>();
            SharedData sharedData = _container.Resolve<SharedData>();
            lobbyPlayerInfo.SetNickname(sharedData.PlayerNickname);
            lobbyPlayerInfo.SetDanger(sharedData.PlayerDangerAbsolute + sharedData.PlayerDangerFixed);

            // Data files and audio are loaded by path string before the controller initializations
            // that follow; these calls run in sequence, so an exception from any step aborts the
            // rest of Initialization.
            _container.Resolve<IMapInfoDataProvider>().LoadData("Jsons/MapsInfo");
            _container.Resolve<IAudioController>().Initialize("Sounds/Lobby", 20, "Sounds/Common");
            _container.Resolve<IShopIAPsDataProvider>().LoadData("Jsons/ShopBank");
            _container.Resolve<IDailyTasksDataProvider>().LoadData("Jsons/DailyTasks");
            // Currency is loaded before the balance view is given the storage further down.
            _container.Resolve<ICurrencyStorage>().Load();
            _container.Resolve<IAnalyticsEvents>().Initialize();
            // Initialization calls happen only after the view bindings and data loads above; the
            // daily-task progress storage is initialized before the daily-task window controller.
            _container.Resolve<IMapSelector>().Initialization();
            _container.Resolve<IRoomSelectorController>().Initialization();
            _container.Resolve<IShopSkinsController>().Initialization();
            _container.Resolve<IShopBankController>().Initialization();
            _container.Resolve<ISettingsGeneralController<ELobbyWindowType>>().Initialize();
            _container.Resolve<IDailyTasksProgressStorage>().Initialization();
            _container.Resolve<IDailyTasksWindowController>().Initialization();

            // Builders are resolved and run only after every controller has been bound and
            // initialized, so any controller injected into them is the same already set-up
            // singleton.
            _container.Resolve<IWindowControllerBuilder>().Build();
            _container.Resolve<IAudioControllerBuilder>().Build();
            _container.Resolve<INetworkLobbyBuilder>().Build();
            _container.Resolve<ISelectModeControllerBuilder>().Build();
            _container.Resolve<IRoomCreatorControllerBuilder>().Build();

            // The balance view is a scene component taken from the storage rather than resolved,
            // so it receives the currency storage directly.
            lobbyStorage.DrawBalanceView.Initialize(_container.Resolve<ICurrencyStorage>());

            // Event registration is the last step, so these four controllers reach the mediator
            // only once the whole lobby graph is in place; no other lobby controller is registered
            // here.
            UnityEventMediator.Register(_container.Resolve<IRoomSelectorController>());
            UnityEventMediator.Register(_container.Resolve<ISettingsServerController>());
            UnityEventMediator.Register(_container.Resolve<IAutoConnector>());
            UnityEventMediator.Register(_container.Resolve<IDailyTasksWindowController>());
        }

        /// <summary>
        /// Disposes resolved instances one by one and then runs the base cleanup last; with
        /// AsSingle, the lobby-bound entries are the instances Initialization created and bound to
        /// views, so Initialization is expected to have run first.
        /// </summary>
        public override void Dispose()
        {
            _container.Resolve<ILobbyPlayerInfo>().Dispose();
            _container.Resolve<IAudioController>().Dispose();
            _container.Resolve<IRoomCreatorController>().Dispose();
            _container.Resolve<IShopSkinsController>().Dispose();
            _container.Resolve<IShopBankController>().Dispose();
            _container.Resolve<IItemAwardWindowController>().Dispose();
            _container.Resolve<IIAPController>().Dispose();
            // The FSM is disposed after the controllers above and before the audio builder; an
            // exception from any Dispose here skips the remaining ones and base.Dispose.
            _container.Resolve<IWindowFSM<ELobbyWindowType>>().Dispose();
            _container.Resolve<IAudioControllerBuilder>().Dispose();
            _container.Resolve<IDailyTasksWindowController>().Dispose();
            _container.Resolve<IDailyTaskSkipMessage>().Dispose();
            _container.Resolve<ITranslator>().Dispose();

            // Base cleanup runs only after the lobby objects are released.
            base.Dispose();
        }
    }
}
