/*
 * Takes round, landing-area and closing durations through Initialize, then creates and joins a
 * named room and reports success through a callback.
 */
using GameCore.Game.Enums;
using System;

namespace Network.Interfaces
{
    public interface INetworkRoomCreator
    {
        void Initialize(float roomRoundDuration, float roomLandingAreaDuration, float roomTimeToClose);
        void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, EGameMode gameMode, Action<bool> onResultCallback);
    }
}
