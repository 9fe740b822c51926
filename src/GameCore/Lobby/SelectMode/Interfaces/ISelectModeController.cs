using System;
using GameCore.Game.Enums;
using GameCore.Lobby.SelectMode.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.SelectMode.Interfaces
{
    public interface ISelectModeController : ILogic<ESelectModeLogicUnit>, IWindow
    {
        /// <summary>
        /// The start callback receives the EGameMode the user picked.
        /// </summary>
        void SetOnStartGameCallback(Action<EGameMode> onStartGame);
        /// <summary>
        /// Toggles the visibility of a single game mode in the window.
        /// </summary>
        void SetGameModeVisible(EGameMode gameMode, bool isVisible);
    }
}
