/*
 * Runs a timed round for a game mode. It exposes progress, duration, time left and time passed,
 * switches time counting on or off, and takes completion callbacks.
 */
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Enums;
using General.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.GameRound.Interfaces
{
    public interface IGameRoundController : ILogic<EGameRoundLogicUnit>, IUpdatable, IDisposable
    {
        bool RoundInProgress { get; }
        float RoundDuration { get; }
        float TimeLeft { get; }
        float TimePassed { get; }
        void Initialize();
        void SetTimeCountingState(bool state);
        void AddOnComplete(Action action);
        /// <summary>
        /// Because the parameter is params, callers can pass thresholds as separate floats, as in
        /// SetTimeAnimationLevels(30f, 10f), or as one array.
        /// </summary>
        void SetTimeAnimationLevels(params float[] timeAnimationLevels);
        void SetTimeSoundsLevels(params float[] timeSoundsLevels);
        void SetGameMode(EGameMode gameMode);
        EGameMode GetCurrentGameMode();
    }
}
