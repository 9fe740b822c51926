/*
 * Reads and writes the Photon custom properties of the player who owns this object's PhotonView,
 * and notifies per-name listeners when that player's properties change. Listeners are grouped by
 * property name. Both a network change report and a new subscription run every listener registered
 * under that name. In offline mode, writes are dropped and reads return null.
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
	public class PhotonPlayerProperties : MonoBehaviour, INetworkProperties
	{
		[SerializeField] private PhotonView _photonView;

		private IDictionary<string, List<Action>> _onChangePropertySubscribes;

		private void Awake()
		{
			_photonView = GetComponent<PhotonView>();
			_onChangePropertySubscribes = new Dictionary<string, List<Action>>();
		}

		public bool LocalPlayerIsMaster => PhotonNetwork.player.IsMasterClient;
		
		public void SetProperty(string propName, object value)
		{
			if(PhotonNetwork.offlineMode)
				return;
			var hash = new Hashtable
			{
				[propName] = value
			};
			_photonView.owner.SetCustomProperties(hash);
		}

		public object GetProperty(string propName)
		{
			// A missing key and offline mode both return null, so callers cannot tell either case
			// from a property stored as null.
			if (PhotonNetwork.offlineMode || !_photonView.owner.CustomProperties.ContainsKey(propName))
				return null;
			return _photonView.owner.CustomProperties[propName];
		}

		public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
		{
			// The array holds the changed player first and the changed keys second. Changes to
			// players other than the view's owner are ignored.
			var player = playerAndUpdatedProps[0] as PhotonPlayer;
			var changedProps = playerAndUpdatedProps[1] as Hashtable;
			if (player.ID == _photonView.ownerId && changedProps != null)
				foreach (DictionaryEntry change in changedProps)
					ChangeInvokator(change.Key.ToString());
		}

		public void SubscribeChangeProperty(string propName, Action onChange)
		{
			// The same delegate may be added twice, and then it runs twice. The immediate
			// ChangeInvokator call lets a new listener read the current value at once, but it also
			// reruns the earlier listeners for that name.
			if (_onChangePropertySubscribes.ContainsKey(propName))
				_onChangePropertySubscribes[propName].Add(onChange);
			else
				_onChangePropertySubscribes[propName] = new List<Action>{onChange};
			ChangeInvokator(propName);
		}

		public void UnSubscribeChangeProperty(string propName, Action onChange)
		{
			if (_onChangePropertySubscribes.ContainsKey(propName) && _onChangePropertySubscribes[propName].Contains(onChange))
				_onChangePropertySubscribes[propName].Remove(onChange);
		}

		private void ChangeInvokator(string propName)
		{
			if (_onChangePropertySubscribes.ContainsKey(propName))
				foreach (var action in _onChangePropertySubscribes[propName])
					action?.Invoke();
		}

		public void ClearProperties()
		{
			// Builds a separate table instead of editing CustomProperties while enumerating it.
			// Writing null for every key asks Photon to delete those keys.
			var hashtable = new Hashtable();
			foreach (DictionaryEntry entry in PhotonNetwork.player.CustomProperties)
				hashtable.Add(entry.Key, null);
			PhotonNetwork.player.SetCustomProperties(hashtable);
		}

		public void Dispose()
		{
		}
	}
}
