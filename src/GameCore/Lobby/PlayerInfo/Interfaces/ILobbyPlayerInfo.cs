/*
 * Contract for lobby player info logic: push nickname and danger to the view, and release event
 * subscriptions.
 */
using System;
using GameCore.Lobby.PlayerInfo.Enums;
using MVC.Interfaces;

namespace GameCore.Lobby.PlayerInfo.Interfaces
{
    public interface ILobbyPlayerInfo : ILogic<ELobbyPlayerInfoLogicUnit>, IDisposable
    {
        void SetNickname(string nickname);
        void SetDanger(int danger);
    }
}
