using System;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	/// <summary>
	/// Tracks one pending connection step at a time. Update polls its condition until it holds, the
	/// peer disconnects or the timeout runs out.
	/// </summary>
	public class PhotonConnector : MonoBehaviour, INetworkConnector
	{
		private const string SettingsPath = "Jsons/PhotonConfig";

		private PhotonSettings _settings;
		private Func<bool> _isReached;
		private Action _onReached;
		private Action _onFailed;
		private float _timeLeft;

		public bool JoinedInLobby => PhotonNetwork.insideLobby;

		public void Configure()
		{
			// WaitFor and ConnectToGameServer read _settings, so Configure must run before them.
			_settings = PhotonSettings.LoadFrom(SettingsPath);
			PhotonNetwork.PhotonServerSettings.AppID = _settings.AppId;
			PhotonNetwork.logLevel = _settings.PhotonLogLevel;
			PhotonNetwork.networkingPeer.DebugOut = _settings.DebugLevel;
			PhotonNetwork.networkingPeer.DisconnectTimeout = _settings.DisconnectTimeout;
		}

		public void ConnectToNameServer(Action onConnected, Action onFailed)
		{
			if (PhotonNetwork.connected)
				PhotonNetwork.Disconnect();
			WaitFor(PhotonNetwork.networkingPeer.ConnectToNameServer(),
				() => PhotonNetwork.networkingPeer.State == ClientState.ConnectedToNameServer, onConnected, onFailed);
		}

		public void ConnectToGameServer(CloudRegionCode region, Action onConnected, Action onFailed)
		{
			WaitFor(PhotonNetwork.ConnectToRegion(region, _settings.Version),
				() => PhotonNetwork.networkingPeer.State == ClientState.ConnectedToMaster, onConnected, onFailed);
		}

		public void SetNickname(string nickname)
		{
			PhotonNetwork.playerName = nickname;
		}

		public void ConnectAndJoinLobby(string lobbyName, Action onJoined, Action onFailed)
		{
			WaitFor(PhotonNetwork.JoinLobby(new TypedLobby(lobbyName)), () => PhotonNetwork.insideLobby, onJoined, onFailed);
		}

		public void Disconnect()
		{
			// Cleared first so that Update stops polling and no callback fires for the pending
			// step.
			_isReached = null;
			PhotonNetwork.Disconnect();
		}

		/// <summary>
		/// A new call replaces any pending step without calling that step's callbacks. If the
		/// request was not started, onFailed runs at once.
		/// </summary>
		private void WaitFor(bool started, Func<bool> isReached, Action onReached, Action onFailed)
		{
			_isReached = isReached;
			_onReached = onReached;
			_onFailed = onFailed;
			_timeLeft = _settings.TimeOut;
			if (!started)
				Finish(false);
		}

		private void Update()
		{
			if (_isReached == null)
				return;
			_timeLeft -= Time.deltaTime;
			// Success is checked first, so a condition met on the frame the timeout expires still
			// counts as reached.
			if (_isReached())
				Finish(true);
			else if (PhotonNetwork.networkingPeer.State == ClientState.Disconnected || _timeLeft <= 0f)
				Finish(false);
		}

		private void Finish(bool reached)
		{
			// Fields are cleared before the callback runs, so the callback can start the next
			// step.
			var callback = reached ? _onReached : _onFailed;
			_isReached = null;
			_onReached = null;
			_onFailed = null;
			callback?.Invoke();
		}
	}
}
