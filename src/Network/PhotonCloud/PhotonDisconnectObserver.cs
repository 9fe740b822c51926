using System;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonDisconnectObserver : MonoBehaviour, INetworkDiconnectObserver
	{
		private int _maxPing;
		private float _maxPingTimeOut;
		private float _highPingTime;
		private bool _disconnectByPingEnable;
		/// <summary>
		/// With float.MaxValue there is no background disconnect until a timeout is set.
		/// </summary>
		private float _backgroundTimeout = float.MaxValue;
		private float _pauseStartTime;
		private Action _onDisconnect;

		public void SetMaxPingForDisconnect(int maxPing, float timeOut = 3f)
		{
			_maxPing = maxPing;
			_maxPingTimeOut = timeOut;
		}

		public void SetDisconnectBackgroundTimeout(float timeout)
		{
			_backgroundTimeout = timeout;
		}

		public void SetDisconnectByPingEnable(bool enable)
		{
			_disconnectByPingEnable = enable;
			_highPingTime = 0f;
		}

		public void SetDisconnectCallback(Action onDisconnect)
		{
			_onDisconnect = onDisconnect;
		}

		private void Update()
		{
			if (!_disconnectByPingEnable)
				return;
			// Any frame at or below _maxPing resets the count. Only high ping that lasts
			// _maxPingTimeOut seconds (3 by default) disconnects.
			if (PhotonNetwork.GetPing() <= _maxPing)
			{
				_highPingTime = 0f;
				return;
			}
			_highPingTime += Time.deltaTime;
			if (_highPingTime >= _maxPingTimeOut)
				DisconnectByRule();
		}

		private void OnApplicationPause(bool pause)
		{
			// Real time is used so that the time spent paused counts.
			if (pause)
				_pauseStartTime = Time.realtimeSinceStartup;
			else if (PhotonNetwork.connected && Time.realtimeSinceStartup - _pauseStartTime > _backgroundTimeout)
				DisconnectByRule();
		}

		public void OnConnectionFail(DisconnectCause cause)
		{
			_onDisconnect?.Invoke();
		}

		private void DisconnectByRule()
		{
			_highPingTime = 0f;
			PhotonNetwork.Disconnect();
			_onDisconnect?.Invoke();
		}
	}
}
