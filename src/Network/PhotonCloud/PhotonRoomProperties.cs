/*
 * Reads and writes the custom properties of the current Photon room, and runs per-name listeners
 * when they change. Listeners are keyed by property name. A reported change or a new subscription
 * runs every listener for that name, and Dispose removes them all. In offline mode SetProperty
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network.Interfaces;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Network.PhotonCloud
{
	[RequireComponent(typeof(PhotonView))]
	public class PhotonRoomProperties : MonoBehaviour, INetworkProperties
	{
		private IDictionary<string, List<Action>> _onChangePropertySubscribes;

		private void Awake()
		{
			_onChangePropertySubscribes = new Dictionary<string, List<Action>>();
		}

		public bool LocalPlayerIsMaster => PhotonNetwork.player.IsMasterClient;

		public void SetProperty(string propName, object value)
		{
			if(PhotonNetwork.offlineMode)
				return;
			var hash = new Hashtable
			{
				{propName, value}
			};
			PhotonNetwork.room.SetCustomProperties(hash);
		}

		public object GetProperty(string propName)
		{
			return PhotonNetwork.room.CustomProperties.ContainsKey(propName)
				? PhotonNetwork.room.CustomProperties[propName] : null;
		}

		public void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
		{
			// Each changed key runs its listeners, matched by the key's string form. Properties
			// that did not change are not rerun.
			foreach (DictionaryEntry change in propertiesThatChanged)
				ChangeInvokator(change.Key.ToString());
		}

		public void SubscribeChangeProperty(string propName, Action onChange)
		{
			// Duplicates are allowed and run once per copy. The immediate call lets a new listener
			// see the current value.
			if (_onChangePropertySubscribes.ContainsKey(propName))
				_onChangePropertySubscribes[propName].Add(onChange);
			else
				_onChangePropertySubscribes[propName] = new List<Action>{onChange};
			ChangeInvokator(propName);
		}

		public void UnSubscribeChangeProperty(string propName, Action onChange)
		{
			// List.Remove drops only the first copy of a delegate that was added twice.
			if (_onChangePropertySubscribes.ContainsKey(propName) && _onChangePropertySubscribes[propName].Contains(onChange))
				_onChangePropertySubscribes[propName].Remove(onChange);
		}

		public void ClearProperties()
		{
		}

		private void ChangeInvokator(string propName)
		{
			if (_onChangePropertySubscribes.ContainsKey(propName))
				foreach (var action in _onChangePropertySubscribes[propName])
					action?.Invoke();
		}

		public void Dispose()
		{
			_onChangePropertySubscribes.Clear();
		}
	}
}
