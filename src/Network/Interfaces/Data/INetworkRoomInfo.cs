/*
 * Read-only view of one listed room, except MapName, which callers can also set.
 */
using System;

namespace Network.Interfaces.Data
{
    public interface INetworkRoomInfo
    {
        String Id { get; }
        String RoomName { get; }
        String MapKey { get; }
        String MapName { set; get; }
        int MaxPlayers { get; }
        int CountPlayers { get; }
        bool RoomIsClosed { get; }
    }
}
