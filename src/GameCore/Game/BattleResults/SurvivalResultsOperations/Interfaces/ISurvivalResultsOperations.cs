using System;
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.BattleResults.SurvivalResultsOperations.Interfaces
{
    /// <summary>
    /// Компонент результатов боя в режиме выживания.
    /// </summary>
    public interface ISurvivalResultsOperations : IDisposable
    {
        /// <summary>
        /// Инициализация отображения данных о текущем результате боя в режиме SURVIVAL.
        /// </summary>
        /// <param name="localPlayer">Контроллер состояния текущего игрока (Для получения статистики).</param>
        void Initialize(IPlayer localPlayer);
    }
}
