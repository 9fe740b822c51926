/*
 * Bot manager UI contract: set up with Initialization, refresh the shown bot count with
 * UpdateNumberOfBots, and release with Dispose.
 */
using System;
using GameCore.Game.Characters.Bots.BotManagerUi.Enums;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Bots.BotManagerUi.Interfaces
{
    public interface IBotManagerUi : ILogic<EBotManagerUiLogicUnit>, IDisposable
    {
        void Initialization();
        void UpdateNumberOfBots();
    }
}
