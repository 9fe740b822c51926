using Network.Interfaces.Data;

namespace Network.PhotonCloud.Data
{
	public class PhotonRoomInfo : INetworkRoomInfo
	{
		public PhotonRoomInfo(RoomInfo roomInfo)
		{
			Id = roomInfo.Name;
			// Each property must hold the type cast to; a missing roomIsClosed makes the bool cast
			// throw.
			RoomName = (string) roomInfo.CustomProperties["roomName"];
			MapKey = (string) roomInfo.CustomProperties["mapKey"];
			MaxPlayers = roomInfo.MaxPlayers;
			CountPlayers = roomInfo.PlayerCount;
			RoomIsClosed = (bool) roomInfo.CustomProperties["roomIsClosed"];
		}

		public string Id { get; }
		public string RoomName { get; }
		public string MapKey { get; }
		/// <summary>
		/// The constructor leaves this null; it is the only settable property.
		/// </summary>
		public string MapName { set; get; }
		public int MaxPlayers { get; }
		public int CountPlayers { get; }
		public bool RoomIsClosed { get; }
	}
}
