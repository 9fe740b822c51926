using System;
using System.Collections.Generic;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonEventSystem : MonoBehaviour, INetworkEventSystem
	{
		public event Action<int> OnPlayerConnected;
		public event Action<int> OnPlayerDisconnected;
		public event NetworkEventDelegate OnReciveEvent;
		public event Action<int> OnChangeMaster;

		public bool LocalPlayerIsMaster => PhotonNetwork.isMasterClient;

		private void Awake()
		{
			// Subscribed here and removed in OnDestroy, so a destroyed object is not left on
			// Photon's static event.
			PhotonNetwork.OnEventCall += OnEventCall;
		}

		private void OnDestroy()
		{
			PhotonNetwork.OnEventCall -= OnEventCall;
		}

		public void RaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup)
		{
			//ETargetGroup lists its groups in the order of Photon's ReceiverGroup
			PhotonNetwork.RaiseEvent(eventId, content, true, new RaiseEventOptions { Receivers = (ReceiverGroup) targetGroup });
		}

		public void MasterRaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup)
		{
			// On clients that are not master, the event is dropped silently.
			if (LocalPlayerIsMaster)
				RaiseEvent(eventId, content, targetGroup);
		}

		/// <summary>
		/// Photon calls these by method name, so keep the names and signatures.
		/// </summary>
		public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			OnPlayerConnected?.Invoke(newPlayer.ID);
		}

		public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			OnPlayerDisconnected?.Invoke(otherPlayer.ID);
		}

		public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			OnChangeMaster?.Invoke(newMasterClient.ID);
		}

		private void OnEventCall(byte eventCode, object content, int senderId)
		{
			// Content that is not a byte-keyed dictionary reaches listeners as null.
			OnReciveEvent?.Invoke(eventCode, content as IDictionary<byte, object>, senderId);
		}

		/// <summary>
		/// Removes the listeners only; the Photon subscription stays until OnDestroy.
		/// </summary>
		public void Dispose()
		{
			OnPlayerConnected = null;
			OnPlayerDisconnected = null;
			OnReciveEvent = null;
			OnChangeMaster = null;
		}
	}
}
