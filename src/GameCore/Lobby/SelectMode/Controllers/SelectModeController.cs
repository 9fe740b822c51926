/*
 * Turns mode button events into the start-game callback with the matching `EGameMode`, and turns
 * close into a return to the main menu window. It also translates per-mode visibility requests
 * into the mode-specific binder event, carrying the flag as payload. The start callback is
 * supplied separately through `SetOnStartGameCallback`. Until it is set, a mode press only plays
 * the click.
 */
using System;
using GameCore.Game.Enums;
using GameCore.Lobby.Enums;
using GameCore.Lobby.SelectMode.Enums;
using GameCore.Lobby.SelectMode.Interfaces;
using General.AudioController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.SelectMode.Controllers
{
    public class SelectModeController : ISelectModeController
    {
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        
        /// <summary>
        /// Null until `SetOnStartGameCallback` is called; the presses invoke it with a null check.
        /// </summary>
        private Action<EGameMode> _onStartGame;
        private IBinder<ESelectModeLogicUnit> _binder;
        
        public SelectModeController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
        }
        
        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESelectModeLogicUnit.SurvivalButtonPress, SurvivalButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.DeathmatchButtonPress, DeathmatchButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.PolygonButtonPress, PolygonButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.CloseButtonPress, CloseButtonPress);
        }

        public void SetOnStartGameCallback(Action<EGameMode> onStartGame)
        {
            _onStartGame = onStartGame;
        }

        /// <summary>
        /// Only `Polygon`, `Deathmatch` and `Survival` are handled, each raising its own event with
        /// `isVisible` boxed as the payload. For example, (`Deathmatch`, false) raises
        /// `SetDeathmatchModeVisible` with false. Any other value throws.
        /// </summary>
        public void SetGameModeVisible(EGameMode gameMode, bool isVisible)
        {
            if (gameMode == EGameMode.Polygon)
            {
                _binder.InvokeEvent(ESelectModeLogicUnit.SetPolygonModeVisible, isVisible);
            }
            else if (gameMode == EGameMode.Deathmatch)
            {
               _binder.InvokeEvent(ESelectModeLogicUnit.SetDeathmatchModeVisible, isVisible);
            }
            else if (gameMode == EGameMode.Survival)
            {
                _binder.InvokeEvent(ESelectModeLogicUnit.SetSurvivalModeVisible, isVisible);
            }
            else
            {
                throw new Exception($"Error. There is no action for gameMode {gameMode}");
            }
        }
        
        private void SurvivalButtonPress(object someObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _onStartGame?.Invoke(EGameMode.Survival);
        }
        
        private void DeathmatchButtonPress(object someObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _onStartGame?.Invoke(EGameMode.Deathmatch);
        }
        
        private void PolygonButtonPress(object customObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _onStartGame?.Invoke(EGameMode.Polygon);
        }
        
        /// <summary>
        /// Closing plays the click and returns the window state machine to the main menu, without
        /// touching the start callback.
        /// </summary>
        private void CloseButtonPress(object customObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        public void Show()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Show);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Close);
        }
    }
}
