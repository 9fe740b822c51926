/*
 * Drives the in-game window overlay as a state machine keyed by EGameWindowType. Initialize fills
 * an FsmController with an explicit table of allowed window-to-window transitions, each tied to a
 * private handler, and then starts it at the given window. Callers change windows through Advance,
 * which forwards the request to the FSM and then raises OnChangeWindow. The handlers do the
 * visible work: they use the injected window controller to close and show windows, and the input
 * controller to set cursor and input lock. CustomUpdate passes frame time through to the FSM.
 */
using System;
using General.Fsm.Interfaces;
using General.WindowController.Interfaces;
using General.Fsm;
using General.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.InputController.Interfaces;

namespace General.WindowFSM.Controllers
{
    public class GameWindowFsm: IWindowFSM<EGameWindowType>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Raised after every Advance call with the requested window type, not a value read back
        /// from the FSM; Dispose removes all subscribers.
        /// </summary>
        public event Action<EGameWindowType> OnChangeWindow;

        private readonly IWindowController<EGameWindowType> _windowController;
        private readonly IInputController _inputController;
        /// <summary>
        /// Created in the constructor rather than injected, so this class alone owns the current
        /// state and the transition table.
        /// </summary>
        private readonly IFsmController<EGameWindowType> _fsmController;

        public GameWindowFsm(IWindowController<EGameWindowType> windowController, IInputController inputController)
        {
            _windowController = windowController;
            _inputController = inputController;
            _fsmController = new FsmController<EGameWindowType>(false);
        }
        
        /// <summary>
        /// Every edge is registered before _fsmController.Initialize runs, so the starting window
        /// already has its outgoing transitions when the machine starts; only the pairs listed here
        /// are registered.
        /// </summary>
        public void Initialize(EGameWindowType windowType)
        {
            // NothingWindow opens six windows directly; SettingsControls is not one of them and is
            // reached only through SettingsGeneral.
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.InventoryWindow, 
                InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.PlayersTableWindow, 
                PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.SettingsGeneral, 
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, 
                EGameWindowType.FullScreenMap, 
                FullScreenMapWindow);

            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            // This edge uses the AsSecondWindow handler, so the backpack window opens on top of
            // the battle results instead of replacing them.
            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindowAsSecondWindow);

            _fsmController.AddTransition(EGameWindowType.InventoryWindow, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.InventoryWindow, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            // As with battle results, the inventory stays open under the backpack window here,
            // while the PlayersTable edge below uses the replacing handler.
            _fsmController.AddTransition(EGameWindowType.InventoryWindow, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindowAsSecondWindow);

            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindow);
            
            // SettingsControls and SettingsGeneral link to each other, so the player can switch
            // between the two settings pages without returning to NothingWindow.
            _fsmController.AddTransition(EGameWindowType.SettingsControls, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, 
                EGameWindowType.SettingsGeneral, 
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindow);

            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, 
                EGameWindowType.SettingsControls, 
                SettingsControls);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindow);

            // Together with NothingWindow, TakeBackpackWindow has the most outgoing edges in the
            // table, six, so almost any window can follow it.
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.InventoryWindow, 
                InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.PlayersTableWindow, 
                PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.SettingsGeneral, 
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, 
                EGameWindowType.FullScreenMap, 
                FullScreenMapWindow);

            _fsmController.AddTransition(EGameWindowType.FullScreenMap, 
                EGameWindowType.NothingWindow, 
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap, 
                EGameWindowType.BattleResultsWindow, 
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap, 
                EGameWindowType.TakeBackpackWindow, 
                TakeBackpackWindow);

            // Passes the caller's starting window on as the FSM's initial state.
            _fsmController.Initialize(windowType);
        }

        /// <summary>
        /// Most handlers follow the pattern shown here: close everything, show a single window,
        /// free the cursor with SetCursorLockState(false) and block gameplay input with
        /// SetInputLockState(true). The deltaTime argument only matches the handler signature the
        /// FSM expects and is not read.
        /// </summary>
        private void BattleResultsWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.BattleResultsWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void InventoryWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.InventoryWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void PlayersTableWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.PlayersTableWindow);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }
        
        private void SettingsGeneral(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsGeneral);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        /// <summary>
        /// Shows the backpack window without calling CloseAllWindows or touching either lock, so
        /// the window that was already open and its cursor and input settings stay as they were.
        /// </summary>
        private void TakeBackpackWindowAsSecondWindow(float deltaTime)
        {
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);
        }

        /// <summary>
        /// Frees the cursor but leaves input lock unchanged. The result depends on the previous
        /// state: from NothingWindow input stays unlocked, and from PlayersTableWindow it stays
        /// locked.
        /// </summary>
        private void TakeBackpackWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);
            _inputController.SetCursorLockState(false);
        }

        /// <summary>
        /// The only handler that locks the cursor and unlocks input, which undoes the settings of
        /// the overlay handlers when play resumes.
        /// </summary>
        private void NothingWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.NothingWindow);
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
        }

        private void SettingsControls(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsControls);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void FullScreenMapWindow(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.FullScreenMap);
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        /// <summary>
        /// The event fires once the FSM call returns, whatever the FSM did with the request; if
        /// that call throws, subscribers are not notified.
        /// </summary>
        public void Advance(EGameWindowType windowType)
        {
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        /// <summary>
        /// Only forwards the frame time; this class does no per-frame work of its own.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _fsmController.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Removes event subscribers only; the FSM and the injected controllers are not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            OnChangeWindow = null;
        }
    }
}
