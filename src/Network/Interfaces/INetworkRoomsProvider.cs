/*
 * Supplies the listed rooms as INetworkRoomInfo entries.
 */
using System.Collections.Generic;
using Network.Interfaces.Data;

namespace Network.Interfaces
{
    public interface INetworkRoomsProvider
    {
        IEnumerable<INetworkRoomInfo> GetRooms();
    }
}
