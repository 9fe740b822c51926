/*
 * Drives the language settings page by passing language choices from the view to the translator.
 * It also moves the lobby window state machine between the language page, the general settings
 * page and the main menu. BinderInitialize must run first, because Show and Close invoke events on
 * the binder it stores.
 */
using General.AudioController.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Lobby.Enums;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace General.SettingsWindow.Controllers
{
    public class SettingsLanguageController : ISettingsLanguageController
    {
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly ITranslator _translator;

        private IBinder<ESettingsLanguageLogicUnit> _binder;

        public SettingsLanguageController(
            IWindowFSM<ELobbyWindowType> windowFsm, 
            IAudioController audioController,
            ITranslator translator)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsLanguageLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.LanguageButtonPressed, LanguageButtonPressed);
        }

        /// <summary>
        /// Unlike the navigation buttons, choosing a language plays no click sound.
        /// </summary>
        private void LanguageButtonPressed(object someObject)
        {
            // The payload must be a boxed UnityEngine.SystemLanguage. The view is then sent the
            // translator's CurrentLanguage rather than the requested value, so its selection
            // follows whatever the translator actually applied.
            _translator.SetLanguage((UnityEngine.SystemLanguage)someObject);
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
        }
        
        private void OpenButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsLanguage);
        }
        
        private void BackButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsGeneral);
        }

        /// <summary>
        /// Close skips the general page and goes straight to the main menu, while Back returns to
        /// the general settings page.
        /// </summary>
        private void CloseButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }
        
        public void Show()
        {
            // Sends the current language before opening so the view shows the active selection as
            // soon as it appears.
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Close, null);
        }
    }
}
