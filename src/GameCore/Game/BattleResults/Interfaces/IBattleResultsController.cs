using System;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using GameCore.Game.BattleResults.Enums;
using Zenject;

namespace GameCore.Game.BattleResults.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за отображение результатов прошедшего боя.
    /// Результат боя может немного различаться в зависимости от типа игрового режима.
    /// </summary>
    public interface IBattleResultsController : ILogic<EBattleResultsLogicUnit>, IWindow
    {
        /// <summary>
        /// Если true, то экран результата боя открыт.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Инициализация результата боя.
        /// </summary>
        /// <param name="player">Контроллер состояния текущего игрока (Для получения статистики).</param>
        /// <param name="rankCalculator">Калькулятор рангов.</param>
        /// <param name="rewardCalculator">Калькулятор наград.</param>
        void Initialize(IPlayer player, IRankCalculator rankCalculator, IRewardCalculator rewardCalculator);
        
        /// <summary>
        /// Установка колбэка, срабатывающего при закрытии отчёта об игре.
        /// </summary>
        /// <param name="onExit">Колбэк закрытия.</param>
        void SetOnCloseCallback(Action onExit);

        /// <summary>
        /// Показ уровня опасности.
        /// </summary>
        /// <param name="dangerCalculator">Контроллер уровня опасности.</param>
        /// <param name="maxCharactersCountForGameMode">Максимально возможное количество игроков для текущего игрового режима.</param>
        void ShowDanger(IDangerCalculator dangerCalculator, int maxCharactersCountForGameMode);
    }
}
