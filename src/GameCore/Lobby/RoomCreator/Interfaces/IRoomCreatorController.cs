/*
 * Disposable room creator window logic that reports a room creation through a callback taking a
 * string and a game mode.
 */
using System;
using GameCore.Game.Enums;
using GameCore.Lobby.RoomCreator.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.RoomCreator.Interfaces
{
    public interface IRoomCreatorController : ILogic<ERoomCreatorLogicUnit>, IWindow, IDisposable
    {
        void SetOnCreateRoom(Action<string, EGameMode> callback);
    }
}
