/*
 * Joins an existing Photon room, chosen either at random by filter or by name, and reports the
 * outcome once through a stored callback. Every failure callback, and OnCreatedRoom, reports
 * false. OnJoinedRoom pauses the message queue and reports true. Each report clears the callback,
 * so later events in the same attempt are not reported.
 */
using System;
using Zenject;
using GameCore.Game.Enums;
using Network.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonRoomJoiner : MonoBehaviour, INetworkRoomJoiner
	{
		private const string RoomIsClosedName = "roomIsClosed";
		private const string GameModeName = "gameMode";

		private Action<bool> _resultCallback;

		public void JoinToRandomRoom(EGameMode gameMode, Action<bool> resultCallback)
		{
			_resultCallback = resultCallback;
	
			var expectedCustomeRomProparties = new ExitGames.Client.Photon.Hashtable();
			expectedCustomeRomProparties.Add(RoomIsClosedName, false); //только открытые комнаты, для подключения
			expectedCustomeRomProparties.Add(GameModeName, gameMode); 
			// An expected maximum of 0 players means no player-count filter, so only the closed
			// flag and the game mode must match.
			PhotonNetwork.JoinRandomRoom(expectedCustomeRomProparties, 0);
		}

		public void JoinToRoom(string roomId, Action<bool> resultCallback)
		{
			_resultCallback = resultCallback;
			PhotonNetwork.JoinRoom(roomId);
		}

		public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			Debug.Log("Photon create room failed");
			CallBackInvokator(false);
		}

		public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
			Debug.Log("Photon join random room failed");
			CallBackInvokator(false);
		}

		/// <summary>
		/// Reporting false here clears the callback, so an OnJoinedRoom that follows this event in
		/// the same attempt reports nothing.
		/// </summary>
		public void OnCreatedRoom()
		{
			Debug.Log("Photon create room");
			CallBackInvokator(false);

		}

		public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
			Debug.Log("Photon join random failed");
			CallBackInvokator(false);
		}

		public void OnJoinedRoom() //Вызывается когда все данные комнаты доступны из PhotonNetwork.room.
		{
			PhotonNetwork.isMessageQueueRunning = false;
			CallBackInvokator(true);
		}

		private void CallBackInvokator(bool state)
		{
			_resultCallback?.Invoke(state);
			_resultCallback = null;
		}
		
		
	}
}
