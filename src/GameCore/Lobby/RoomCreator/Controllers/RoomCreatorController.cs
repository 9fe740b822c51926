/*
 * Logic for the room creation window. It tracks the chosen game mode, starting at Deathmatch. When
 * create is pressed, it passes the room name and mode to a callback set through SetOnCreateRoom.
 * It handles the view's button events, plays a click sound for each, and sends back interactable
 * states, mode text and show or close requests. The lobby state controller gates the inputs, so
 * they are interactable only in the Normal state. Language changes trigger a Retranslate event.
 */
using System;
using GameCore.Game.Enums;
using GameCore.Lobby.Enums;
using GameCore.Lobby.RoomCreator.Enums;
using GameCore.Lobby.RoomCreator.Interfaces;
using General.AudioController.Interfaces;
using General.StateController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace GameCore.Lobby.RoomCreator.Controllers
{
    public class RoomCreatorController : IRoomCreatorController,
                                         ILogic<ERoomCreatorLogicUnit>, General.WindowController.Interfaces.IWindow,
                                         IDisposable
    {
        /// <summary>
        /// Sound name passed to the audio controller for every button press handled here.
        /// </summary>
        private const string ClickSound = "click";
        
        private readonly IStateController<ELobbyState> _stateController;
        private readonly IAudioController _audioController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly ITranslator _translator;

        private IBinder<ERoomCreatorLogicUnit> _binder;
        
        /// <summary>
        /// Receives the room name and mode on create; while it is null, creating only plays the
        /// sound.
        /// </summary>
        private Action<string, EGameMode> _callback;
        private EGameMode _gameMode;

        public RoomCreatorController(IStateController<ELobbyState> stateController, IAudioController audioController, 
                                     IWindowFSM<ELobbyWindowType> windowFsm, ITranslator translator)
        {
            _stateController = stateController;
            _audioController = audioController;
            _windowFsm = windowFsm;
            _translator = translator;

            // Mode used if the player never picks one.
            _gameMode = EGameMode.Deathmatch;
            
            // OnLanguageChange uses _binder, so BinderInitialize must run before the first
            // language change.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
        {
            _binder = binder;

            // Sent first so the view has a translator before any mode text reaches it.
            _binder.InvokeEvent(ERoomCreatorLogicUnit.SetTranslator, _translator);

            _binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonPressed, CreateRoom);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CloseButtonPressed, ShowNextWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonPressed, (someObject) => 
                {
                    _audioController.PlayOneSound(ClickSound, 1f);
                    SetGameMode(EGameMode.Deathmatch);
                }
            );
            
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonPressed, (someObject) =>
                {
                    _audioController.PlayOneSound(ClickSound, 1f);
                    SetGameMode(EGameMode.Survival);
                }
            );
            
            // Each lobby state change sets all four inputs together: interactable in
            // ELobbyState.Normal, disabled in every other state.
            _stateController.Subscribe((ELobbyState lobbyState) =>
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.InputFieldSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, lobbyState == ELobbyState.Normal);
            });
        }

        private void SetGameMode(EGameMode gameMode)
        {
            _gameMode = gameMode;
            // Sends the enum name, such as "Survival", and the view puts the translated GAME_MODE
            // label in front of it.
            _binder.InvokeEvent(ERoomCreatorLogicUnit.SetCurrentModeText, gameMode.ToString());
            SetGameModeButtonsStates(_gameMode);
        }

        /// <summary>
        /// Disables the button of the selected mode and enables the other one, so the current mode
        /// cannot be picked again; any other mode changes neither button.
        /// </summary>
        private void SetGameModeButtonsStates(EGameMode gameMode)
        {
            if (_gameMode == EGameMode.Deathmatch)
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, false);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, true);
            }
            else if (_gameMode == EGameMode.Survival)
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, true);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, false);
            }
        }

        private void CreateRoom(object someObject)
        {
            // Payload is the input field text from the view, passed on unchanged.
            var roomName = (string)someObject;
            
            _callback?.Invoke(roomName, _gameMode);
            
            _audioController.PlayOneSound(ClickSound, 1f);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.Retranslate, null);
        }

        public void SetOnCreateRoom(Action<string, EGameMode> callback)
        {
            _callback = callback;
        }

        public void Show()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.ShowWindow, null);
            // Reapplies the mode button states on each open so they match _gameMode.
            SetGameModeButtonsStates(_gameMode);
        }

        public void Close()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.CloseWindow, null);
        }

        private void ShowNextWindow(object someObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            // The close button moves the window state machine on to the room selector rather than
            // closing this window directly.
            _windowFsm.Advance(ELobbyWindowType.RoomSelectorWindow);
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
