/*
 * Handles the main menu's two buttons by playing the click sound and advancing the lobby window
 * FSM, to SelectMode for battle and to ShopBank for the bank. It also forwards show, close and
 * battle-button state requests to the view as binder events. Those public methods use _binder, so
 * BinderInitialize must have run first.
 */
using GameCore.Lobby.Enums;
using GameCore.Lobby.MainMenu.Enums;
using GameCore.Lobby.MainMenu.Interfaces;
using General.AudioController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.MainMenu.Controllers
{
    public class MainMenuController : IMainMenu
    {
        private const string ClickSound = "click";
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        
        private IBinder<EMainMenuLogicUnit> _binder;

        public MainMenuController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EMainMenuLogicUnit.BattleButtonPressed, BattleButtonPressed);
            _binder.AddListenerObject(EMainMenuLogicUnit.BankShowPressed, BankShowPressed);
        }

        private void BattleButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SelectMode);
        }

        private void BankShowPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.ShopBank);
        }

        /// <summary>
        /// The state travels as a boxed bool, and the view casts it back when it applies it to the
        /// battle button.
        /// </summary>
        public void SetBattleButtonInteractable(bool state)
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.SetBattleButtonState, state);
        }

        public void Show()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.ShowWindow);
        }

        public void Close()
        {
            _binder.InvokeEvent(EMainMenuLogicUnit.CloseWindow);
        }
    }
}
