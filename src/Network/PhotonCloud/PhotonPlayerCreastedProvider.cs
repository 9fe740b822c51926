/*
 * Tells subscribed listeners when an object instantiated by another client appears locally. Awake
 * creates the subscriber list, which holds no duplicates. The notify method passes the sender's
 * nickname and the instantiated GameObject to each listener, and Dispose removes them all.
 */
using System;
using System.Collections.Generic;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonPlayerCreatedProvider: MonoBehaviour, INetworkPlayerCreatedProvider
	{
		private IList<NetworkPlayerCreatedDeleage> _subscribes;
		private void Awake()
		{
			_subscribes = new List<NetworkPlayerCreatedDeleage>();
		}

		public void Subscribe(NetworkPlayerCreatedDeleage onPlayerCreated)
		{
			if(!_subscribes.Contains(onPlayerCreated))
				_subscribes.Add(onPlayerCreated);
		}

		public void UnSubscibe(NetworkPlayerCreatedDeleage onPlayerCreated)
		{
			if(_subscribes.Contains(onPlayerCreated))
				_subscribes.Remove(onPlayerCreated);
		}

		public void OnPhotonInstantiateAllNotify(PhotonMessageInfo info)
		{
			//Пропускаем всех кого сами создали
			if(info.sender.IsLocal)
				return;
			// Listeners must not subscribe or unsubscribe from inside this loop, because changing
			// a List while enumerating it throws.
			foreach (var deleage in _subscribes)
				deleage?.Invoke(info.sender.NickName, info.photonView.gameObject);
		}


		public void Dispose()
		{
			_subscribes.Clear();
		}
	}
}
