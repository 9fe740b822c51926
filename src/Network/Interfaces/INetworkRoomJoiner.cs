/*
 * Joins either a random room for a game mode or a room by id, and a callback reports success.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkRoomJoiner
    {
        void JoinToRandomRoom(GameCore.Game.Enums.EGameMode gameMode, Action<bool> resultCallback);
        void JoinToRoom(string roomId, Action<bool> resultCallback);
    }
}
