/*
 * Declares the players table window, which takes a close callback and refreshes its content
 * through UpdatePlayersTable.
 */
using GameCore.Game.PlayersTable.Enums;
using MVC.Interfaces;
using System;
using General.WindowController.Interfaces;

namespace GameCore.Game.PlayersTable.Interfaces
{
    public interface IPlayersTableController : ILogic<EPlayersTableLogicUnit>, IDisposable, IWindow
    {
        void SetOnClose(Action onClose);
        void UpdatePlayersTable();
    }
}
