using System.Collections.Generic;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonModelSync : MonoBehaviour, INetworkModelSync
	{
		private IList<SyncHandler> _handlers;

		private void Awake()
		{
			_handlers = new List<SyncHandler>();
		}

		public void AddHandler(SyncHandler handler)
		{
			_handlers.Add(handler);
		}

		public void RemoveHanlder(SyncHandler handler)
		{
			_handlers.Remove(handler);
		}

		/// <summary>
		/// Values are written and read in handler order, so every client must register the same
		/// handlers in the same order.
		/// </summary>
		public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			foreach (var handler in _handlers)
			{
				if (stream.isWriting)
					stream.SendNext(handler.GetValue());
				else
					handler.SetValue(stream.ReceiveNext(), info.timestamp);
			}
		}

		public void Dispose()
		{
			_handlers.Clear();
		}
	}
}
