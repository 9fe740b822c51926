/*
 * Returns the rooms from Photon's lobby room list that carry the gamePropertySetted key. The
 * creating master client adds that key after joining, so rooms not yet set up are hidden.
 */
using System.Collections.Generic;
using Network.Interfaces;
using Network.Interfaces.Data;
using Network.PhotonCloud.Data;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonRoomsProvider : MonoBehaviour, INetworkRoomsProvider
	{
		public IEnumerable<INetworkRoomInfo> GetRooms()
		{
			var roomsInfo = new List<INetworkRoomInfo>();
			var rooms = PhotonNetwork.GetRoomList();
			foreach (var room in rooms)
			{
				if (room.CustomProperties.ContainsKey("gamePropertySetted"))
				{
					var photonRoom = new PhotonRoomInfo(room);
					roomsInfo.Add(photonRoom);
				}
			}
			return roomsInfo;
		}
	}
}
