/*
 * Registers each game window with the window controller under its EGameWindowType key. It also
 * registers a NothingWindow placeholder for the empty state. The two settings controllers get
 * their FSM states before they are registered. After every window is added, the window FSM is
 * initialized in the NothingWindow state.
 */
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Map.FullScreen.Interfaces;
using GameCore.Game.PlayersTable.Interfaces;
using General.SettingsWindow.Interfaces;
using General.WindowController.Controllers;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using Zenject;

namespace GameCore.Game.EntitiesBuilders.Builders
{
    internal class WindowControllerBuilder : IWindowControllerBuilder
    {
        private readonly DiContainer _container;
        private readonly IWindowController<EGameWindowType> _windowController;

        public WindowControllerBuilder(DiContainer container, IWindowController<EGameWindowType> windowController)
        {
            _container = container;
            _windowController = windowController;
        }

        public void Build()
        {
            // NothingWindow is created here rather than resolved. Its key is the state the FSM
            // starts in and the one passed to both settings controllers.
            _windowController.AddWindow(EGameWindowType.NothingWindow, new NothingWindow());
            _windowController.AddWindow(EGameWindowType.InventoryWindow, _container.Resolve<IInventoryWindow>());
            _windowController.AddWindow(EGameWindowType.PlayersTableWindow, _container.Resolve<IPlayersTableController>());
            _windowController.AddWindow(EGameWindowType.TakeBackpackWindow, _container.Resolve<ITakeBackpackWindowController>());
            _windowController.AddWindow(EGameWindowType.BattleResultsWindow, _container.Resolve<IBattleResultsController>());
            _windowController.AddWindow(EGameWindowType.FullScreenMap, _container.Resolve<IFullScreenMap>());

            var settingsGeneralController = _container.Resolve<ISettingsGeneralController<EGameWindowType>>();
            // The general settings controller receives its own key and NothingWindow.
            settingsGeneralController.SetFsmStates(EGameWindowType.SettingsGeneral, EGameWindowType.NothingWindow);
            _windowController.AddWindow(EGameWindowType.SettingsGeneral, settingsGeneralController);

            var settingsControlsController = _container.Resolve<ISettingsControlsController<EGameWindowType>>();
            // The controls settings controller receives its own key, SettingsGeneral and
            // NothingWindow, so the SettingsGeneral window is registered alongside it.
            settingsControlsController.SetFsmStates(EGameWindowType.SettingsControls, EGameWindowType.SettingsGeneral,
                EGameWindowType.NothingWindow);
            _windowController.AddWindow(EGameWindowType.SettingsControls, settingsControlsController);

            // The FSM is initialized last, after every window has been added, and starts in
            // NothingWindow.
            _container.Resolve<IWindowFSM<EGameWindowType>>().Initialize(EGameWindowType.NothingWindow);
        }
    }
}
