/*
 * Creates a new Photon room from the lobby and reports success or failure through a one-shot
 * callback. Initialize must run first so the timing values exist when the master client joins.
 * CreateJoinRoom sets the lobby-visible room properties. OnJoinedRoom then adds the timing
 * properties and pauses the message queue before reporting success.
 */
using System;
using GameCore.Game.Enums;
using Network.Interfaces;
using UnityEngine;
using ExitGames.Client.Photon;

namespace Network.PhotonCloud
{
	public class PhotonRoomCreator : MonoBehaviour, INetworkRoomCreator
	{
		private Action<bool> _onResultCallback;

		private float _roomRoundDuration;
		private float _roomLandingAreaDuration;
		private float _roomTimeToClose;

		public void Initialize(float roomRoundDuration, float roomLandingAreaDuration, float roomTimeToClose)
		{
			_roomRoundDuration = roomRoundDuration;
			_roomLandingAreaDuration = roomLandingAreaDuration;
			_roomTimeToClose = roomTimeToClose;
		}

		
		public void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, EGameMode gameMode, Action<bool> onResultCallback)
		{
			_onResultCallback = onResultCallback;
			
			if(PhotonNetwork.networkingPeer.State != ClientState.JoinedLobby)
				throw new Exception($"Error. Current network state: {PhotonNetwork.networkingPeer.State}. Need state ClientState.JoinedLobby from create room");
			
			var roomProperty = new Hashtable()
			{
				["roomName"] = roomName,
				["mapKey"] = mapKey,
				["gameMode"] = gameMode
			};
			// MaxPlayers is cast to byte, so values above 255 wrap: 300 becomes 44. Only the
			// listed keys are visible to clients browsing the lobby, and three of them are written
			// later in OnJoinedRoom.
			var roomOptions = new RoomOptions
			{
				MaxPlayers = (byte)maxPlayers,
				CustomRoomProperties = roomProperty,
				CustomRoomPropertiesForLobby = new []{ "roomName", "mapKey", "gameMode", "roomRoundTimeLeft", "roomIsClosed", "gamePropertySetted" },
			};
				
			// A null name lets the server choose one. The display name travels in the roomName
			// property instead.
			PhotonNetwork.CreateRoom(null, roomOptions, null);	
		}

		public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			Debug.LogError("Photon create room failed");
			_onResultCallback?.Invoke(false);
			_onResultCallback = null;
		}

		public void OnJoinedRoom()
		{
			// Only the master writes the timing data. gamePropertySetted marks the room as ready
			// to appear in room listings. Pausing the message queue holds incoming messages until
			// PhotonService resumes it after a scene load.
			if (PhotonNetwork.player.IsMasterClient)
			{
				var customProper = new Hashtable
				{
					["roomRoundDuration"] = _roomRoundDuration,
					["roomRoundTimeLeft"] = _roomRoundDuration,
					["roomLandingAreaTimeLeft"] = _roomLandingAreaDuration,
					["roomTimeToClose"] = _roomTimeToClose,
					["roomIsClosed"] = false,
					["gamePropertySetted"] = true
				};
				PhotonNetwork.room.SetCustomProperties(customProper);
				
				PhotonNetwork.isMessageQueueRunning = false;
				
				_onResultCallback?.Invoke(true);
			}
			else
				_onResultCallback?.Invoke(true);
			_onResultCallback = null;
		}
	}
}
