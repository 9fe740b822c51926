/*
 * Drives the player info panel through its logic units, per-frame updates and disposal.
 */
using System;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.PlayerInfo.Enums;
using General.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Player.PlayerInfo.Interfaces
{
    public interface IPlayerInfoController : ILogic<EPlayerInfoLogicUnit>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Supplies the character model and statistic container that the controller works from.
        /// </summary>
        void Initialization(
            ICharacterModel model,
            IStatisticContainer statisticContainer
        );
    }
}
