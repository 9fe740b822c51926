/*
 * Takes a room joiner and a room creator through setters, and offers one call that joins or
 * creates a room and reports success through a callback.
 */
using System;
using GameCore.Game.Enums;

namespace Network.Interfaces
{
    public interface INetworkMatchmaking
    {
        void SetNetworkRoomJoiner(INetworkRoomJoiner networkRoomJoiner);
        void SetNetworkRoomCreator(INetworkRoomCreator networkRoomCreator);
        void JoinOrCreateRoom(string mapKey, int maxPlayers, EGameMode gameMode, Action<bool> resultCallback);
    }
}
