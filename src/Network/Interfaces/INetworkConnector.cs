using System;

namespace Network.Interfaces
{
    /// <summary>
    /// Call Configure first, because the Photon implementation reads its settings in the later
    /// calls.
    /// </summary>
    public interface INetworkConnector
    {
        bool JoinedInLobby { get; }

        void Configure();
        void ConnectToNameServer(Action onConnected, Action onFailed);
        void ConnectToGameServer(CloudRegionCode region, Action onConnected, Action onFailed);
        void SetNickname(string nickname);
        void ConnectAndJoinLobby(string lobbyName, Action onJoined, Action onFailed);
        void Disconnect();
    }
}
