/*
 * Handles leaving the game scene through a request step, the exit itself and an OnExit event, and
 * also listens for application quit.
 */
using GameCore.Game.GameSceneLogic.Enums;
using General.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.GameSceneLogic.Interfaces
{
    public interface IGameSceneLogic : ILogic<EGameSceneLogicUnit>, IApplicationQuitListener
    {
        event Action OnExit;
        void RequestExitGame();
        void ExitGame();
    }
}
