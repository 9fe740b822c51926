/*
 * Reads the current room's lobby properties through typed getters. Every getter throws when the
 * client is not in a room. A missing round time gives 0, a missing name or map key gives an empty
 * string, and a missing game mode throws.
 */
using System;
using GameCore.Game.Enums;
using Network.Interfaces;

namespace Network.PhotonCloud
{
	public class PhotonRoomDataProvider : INetworkRoomDataProvider
	{

		public float GetRoomRoundTimeLeft()
		{
			// The unboxing cast needs the stored object to be exactly a float. Any other numeric
			// type throws InvalidCastException.
			if (PhotonNetwork.inRoom)
				return PhotonNetwork.room.CustomProperties.ContainsKey("roomRoundTimeLeft")
					? (float)PhotonNetwork.room.CustomProperties["roomRoundTimeLeft"]
					: 0f;
			throw new Exception("Error. No joined in room.");
		}

		public string GetMapKey()
		{
			if (PhotonNetwork.inRoom)
				return PhotonNetwork.room.CustomProperties.ContainsKey("mapKey")
					? (string) PhotonNetwork.room.CustomProperties["mapKey"]
					: string.Empty;
			throw new Exception("Error. No joined in room");
		}

		public string GetRoomName()
		{
			if (PhotonNetwork.inRoom)
				return PhotonNetwork.room.CustomProperties.ContainsKey("roomName")
					? (string)PhotonNetwork.room.CustomProperties["roomName"]
					: string.Empty;
			throw new Exception("Error. No joined in room");
		}

		public EGameMode GetGameMode()
		{
			if (PhotonNetwork.inRoom)
			{
				if (PhotonNetwork.room.CustomProperties.ContainsKey("gameMode"))
					return (EGameMode)PhotonNetwork.room.CustomProperties["gameMode"];
				throw new Exception("GameMode property is empty");

			}
			throw new Exception("Error.No joined in room");
		}
	}
}
