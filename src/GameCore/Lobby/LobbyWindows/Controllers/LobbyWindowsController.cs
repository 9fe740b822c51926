/*
 * Keeps the lobby window state machine, the highlighted tab buttons and the click sound in step.
 * Button presses arrive from the view through the binder. They advance the window FSM, and the
 * view is told which tab button to disable. The FSM's OnChangeWindow event is also mapped back to
 * a tab: the shop windows map to ShopSkins and every other window to MainMenu. The binder is used
 * from that event, so BinderInitialize must run before the FSM changes window.
 */
using System;
using GameCore.Lobby.Enums;
using GameCore.Lobby.LobbyWindows.Enums;
using GameCore.Lobby.LobbyWindows.Interfaces;
using General.AudioController.Interfaces;
using General.MessageBox.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Lobby.LobbyWindows.Controllers
{
    public class LobbyWindowsController : ILobbyWindowsController
    {
        private const string CommingSoonMessageCaptionKey = "WARNING";
        private const string CommingSoonMessageTextKey = "COMMING_SOON";
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IMessageBox _messageBox;
        private readonly ITranslator _translator;
        
        private IBinder<ELobbyWindowsLogicUnit> _binder;

        public LobbyWindowsController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController, IMessageBox messageBox,
            ITranslator translator)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _messageBox = messageBox;
            _translator = translator;
            // Subscribed in the constructor, before the binder exists. A window change before
            // BinderInitialize would reach ChangeWindow with _binder still null.
            _windowFsm.OnChangeWindow += ChangeWindow;
        }

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButtonPressed, SelectButtonPressed);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.CommingSoonPressed, CommingSoonPressed);
        }

        public void SelectWindow(ELobbyWindowType windowType)
        {
            SelectButtonPressed(windowType);
        }

        /// <summary>
        /// Collapses windows onto tab buttons: both shop windows highlight the ShopSkins button,
        /// and any other window, for example SelectMode, highlights MainMenu.
        /// </summary>
        private void ChangeWindow(ELobbyWindowType windowType)
        {
            if (windowType == ELobbyWindowType.ShopBank || windowType == ELobbyWindowType.ShopSkins)
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.ShopSkins);
            }
            else
            {
                _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            }
            
        }

        /// <summary>
        /// The pressed type is sent to the view after Advance. If Advance raises OnChangeWindow
        /// synchronously, this event comes after that mapped one and so takes effect last.
        /// </summary>
        private void SelectButtonPressed(object someObject)
        {
            var windowType = (ELobbyWindowType) someObject;
            
            _windowFsm.Advance(windowType);
            _audioController.PlayOneSound(ClickSound);
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, someObject);
        }

        /// <summary>
        /// A placeholder button returns the lobby to the main menu and shows a translated notice.
        /// The caption is upper-cased after translation, and the button label uses the key "OK".
        /// </summary>
        private void CommingSoonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButton, ELobbyWindowType.MainMenu);
            _audioController.PlayOneSound(ClickSound);
            _messageBox.ShowMessage(_translator.Get(CommingSoonMessageCaptionKey).ToUpper(), _translator.Get(CommingSoonMessageTextKey), null,
                _translator.Get("OK"));
        }

        public void Show()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(ELobbyWindowsLogicUnit.Close);
        }
    }
}
