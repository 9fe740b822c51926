/*
 * Fills the lobby window controller with one controller per lobby window type, each resolved from
 * the Zenject container, and then starts window navigation. Build needs the container to resolve
 * every listed interface. It registers all windows first, then initializes the window state
 * machine at MainMenu, and last asks the lobby windows controller to select MainMenu, so
 * navigation begins at the main menu.
 */
using GameCore.Lobby.Enums;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Lobby.RoomCreator.Interfaces;
using GameCore.Lobby.RoomSelector.Interfaces;
using GameCore.Lobby.SelectMode.Interfaces;
using GameCore.Lobby.LobbyWindows.Interfaces;
using GameCore.Lobby.MainMenu.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using GameCore.Lobby.Shop.Bank.Interfaces;
using GameCore.Lobby.Shop.Skins.Interfaces;
using General.SettingsWindow.Interfaces;
using General.WindowController.Interfaces;
using Zenject;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    /// <summary>
    /// Построитель окон в лобби
    /// </summary>
    public class WindowControllerBuilder : IWindowControllerBuilder
    {
        private readonly IWindowController<ELobbyWindowType> _windowController;
        private readonly DiContainer _container;

        public WindowControllerBuilder(
            IWindowController<ELobbyWindowType> windowController,
            DiContainer container)
        {
            _windowController = windowController;
            _container = container;
        }

        public void Build()
        {
            _windowController.AddWindow(ELobbyWindowType.RoomCreatorWindow, _container.Resolve<IRoomCreatorController>());
            _windowController.AddWindow(ELobbyWindowType.RoomSelectorWindow, _container.Resolve<IRoomSelectorController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsLanguage, _container.Resolve<ISettingsLanguageController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsServer, _container.Resolve<ISettingsServerController>());
            _windowController.AddWindow(ELobbyWindowType.MainMenu, _container.Resolve<IMainMenu>());
            _windowController.AddWindow(ELobbyWindowType.ShopBank, _container.Resolve<IShopBankController>());
            _windowController.AddWindow(ELobbyWindowType.ShopSkins, _container.Resolve<IShopSkinsController>());
            _windowController.AddWindow(ELobbyWindowType.General, _container.Resolve<ILobbyWindowsController>());
            _windowController.AddWindow(ELobbyWindowType.SelectMode, _container.Resolve<ISelectModeController>());
            _windowController.AddWindow(ELobbyWindowType.PurchaseInProgress, _container.Resolve<IPurchaseInProgressController>());

            // The two settings controllers are generic over the window enum, so each gets its
            // window keys through SetFsmStates before it is registered. The general settings
            // controller gets its own key and MainMenu.
            var settingsGeneralController = _container.Resolve<ISettingsGeneralController<ELobbyWindowType>>();
            settingsGeneralController.SetFsmStates(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu);
            _windowController.AddWindow(ELobbyWindowType.SettingsGeneral, settingsGeneralController);

            // The controls settings controller gets its own key, then SettingsGeneral and
            // MainMenu, which is one more key than the general settings controller.
            var settingsControlsController = _container.Resolve<ISettingsControlsController<ELobbyWindowType>>();
            settingsControlsController.SetFsmStates(ELobbyWindowType.SettingsControlls, ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu);
            _windowController.AddWindow(ELobbyWindowType.SettingsControlls, settingsControlsController);

            // This runs after every AddWindow call above, so the state machine starts at MainMenu
            // with all windows already registered. The selection on the next line uses the same
            // key.
            _container.Resolve<General.WindowFSM.Interfaces.IWindowFSM<ELobbyWindowType>>().Initialize(ELobbyWindowType.MainMenu);
            _container.Resolve<ILobbyWindowsController>().SelectWindow(ELobbyWindowType.MainMenu);
        }
    }
}
