/*
 * Per-frame, disposable landing area timer logic with Initialize and completion callbacks through
 * AddOnComplete.
 */
using GameCore.Game.GameRound.Enums;
using General.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.GameRound.Interfaces
{
    public interface IGameRoundLandingAreaController : ILogic<EGameRoundLandingAreaLogicUnit>, IUpdatable, IDisposable
    {
        void Initialize();
        void AddOnComplete(Action action);
    }
}
