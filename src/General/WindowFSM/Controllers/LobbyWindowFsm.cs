/*
 * Drives the lobby menus as a state machine keyed by ELobbyWindowType, following the same design
 * as the in-game window FSM but without an input controller. Initialize registers the allowed
 * transitions, each bound to a private handler, and then starts the FSM at the given window. Most
 * handlers close all windows and show one or two, which pairs a page with the shared General
 * window or with the MainMenu beneath it. Advance forwards requests to the FSM and raises
 * OnChangeWindow, and CustomUpdate forwards frame time.
 */
using System;
using General.Fsm.Interfaces;
using General.WindowController.Interfaces;
using General.Fsm;
using General.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Lobby.Enums;

namespace General.WindowFSM.Controllers
{
    public class LobbyWindowFsm: IWindowFSM<ELobbyWindowType>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Raised after each Advance with the requested window type; Dispose clears it.
        /// </summary>
        public event Action<ELobbyWindowType> OnChangeWindow;

        private readonly IWindowController<ELobbyWindowType> _windowController;
        /// <summary>
        /// Owned by this instance and built in the constructor, so no other object shares its
        /// state.
        /// </summary>
        private readonly IFsmController<ELobbyWindowType> _fsmController;

        public LobbyWindowFsm(IWindowController<ELobbyWindowType> windowController)
        {
            _windowController = windowController;
            _fsmController = new FsmController<ELobbyWindowType>(false);
        }
        
        /// <summary>
        /// Only the pairs listed here are registered, and the table is complete before the FSM is
        /// started with windowType.
        /// </summary>
        public void Initialize(ELobbyWindowType windowType)
        {
            // MainMenu is the hub, with seven outgoing edges, more than any other lobby state.
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.RoomSelectorWindow, RoomSelector);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsServer, SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsLanguage, SettingsLanguage);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.ShopSkins, ShopSkins);
            // SelectMode has a single exit, back to MainMenu.
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SelectMode, SelectMode);

            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.ShopSkins, ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.SelectMode, SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            // PurchaseInProgress can be entered only from the two shop pages.
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.PurchaseInProgress, PurchaseInProgress);
            
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.SelectMode, SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.PurchaseInProgress, PurchaseInProgress);
            
            // SettingsGeneral is the only state that leads to SettingsControlls; the language,
            // server and controls pages each return to SettingsGeneral, MainMenu or ShopBank.
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsLanguage, SettingsLanguage);
            // SettingsServer is handled by SettingsRegion, which shows the SettingsServer window.
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsServer, SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsControlls, SettingsControls);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.ShopSkins, ShopSkins);

            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.ShopBank, ShopBank);
            
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.ShopBank, ShopBank);
            
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.ShopBank, ShopBank);

            // Room creation is reachable only through the room selector, and RoomCreatorWindow can
            // only go back to it.
            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.RoomCreatorWindow, RoomCreator);

            _fsmController.AddTransition(ELobbyWindowType.RoomCreatorWindow, 
                ELobbyWindowType.RoomSelectorWindow, 
                RoomSelector);

            _fsmController.AddTransition(ELobbyWindowType.SelectMode, ELobbyWindowType.MainMenu, MainMenu);
            
            // After a purchase the player can land on either shop page, whichever one they started
            // from.
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, 
                ELobbyWindowType.ShopSkins, 
                ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, 
                ELobbyWindowType.ShopBank, 
                ShopBank);
            
            // Starts the machine at the caller's window once all edges exist.
            _fsmController.Initialize(windowType);
        }

        /// <summary>
        /// Shows MainMenu first and General second; ShopBank and ShopSkins use the reverse order.
        /// The deltaTime argument is unused.
        /// </summary>
        private void MainMenu(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.General);
        }
        
        private void ShopBank(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopBank);
        }

        private void ShopSkins(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopSkins);
        }

        /// <summary>
        /// Keeps MainMenu visible under SelectMode, so the mode picker appears over the menu
        /// instead of on its own.
        /// </summary>
        private void SelectMode(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.SelectMode);
        }

        /// <summary>
        /// The settings, room and purchase handlers show only their own window and skip General.
        /// </summary>
        private void SettingsGeneral(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsGeneral);
        }

        private void SettingsLanguage(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsLanguage);
        }

        private void SettingsRegion(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsServer);
        }

        private void SettingsControls(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsControlls);
        }
        
        /// <summary>
        /// Unlike the other handlers, this one does not close anything, so the shop page that led
        /// here stays open under the purchase window.
        /// </summary>
        private void PurchaseInProgress(float deltaTime)
        {
            _windowController.ShowWindow(ELobbyWindowType.PurchaseInProgress);
        }

        private void RoomSelector(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomSelectorWindow);
        }

        private void RoomCreator(float deltaTime)
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomCreatorWindow);
        }

        /// <summary>
        /// The event carries the requested type even if the FSM has no edge from the current state
        /// to it.
        /// </summary>
        public void Advance(ELobbyWindowType windowType)
        {
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        public void CustomUpdate(float deltaTime)
        {
            _fsmController.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Clears subscribers only; the window controller and the FSM are left as they are.
        /// </summary>
        public void Dispose()
        {
            OnChangeWindow = null;
        }
    }
}
