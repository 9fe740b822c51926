using System;
using GameCore.Game.Characters.Player.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using GameCore.Game.BattleResults.Enums;

namespace GameCore.Game.BattleResults.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за отображение информации об игроке на экране результатов боя.
    /// </summary>
    public interface IBattleResultsPerson : ILogic<EBattleResultsPersonLogicUnit>, IDisposable, IWindow
    {
        /// <summary>
        /// Инициализация блока информации об игроке.
        /// </summary>
        /// <param name="player">Игрок, данные которого необходимо отобразить.</param>
        void Initialize(IPlayer player);
    }
}
