using System;
using GameCore.Game.Enums;
using Network.Interfaces;

namespace Network.PhotonCloud
{
	public class PhotonMatchmaking : INetworkMatchmaking
	{
		private INetworkRoomJoiner _networkRoomJoiner;
		private INetworkRoomCreator _networkRoomCreator;

		public void SetNetworkRoomJoiner(INetworkRoomJoiner networkRoomJoiner)
		{
			_networkRoomJoiner = networkRoomJoiner;
		}

		public void SetNetworkRoomCreator(INetworkRoomCreator networkRoomCreator)
		{
			_networkRoomCreator = networkRoomCreator;
		}

		/// <summary>
		/// Both setters must be called first. A room is created only if no random room of this mode
		/// was joined; its name is Room plus 1000 to 9998.
		/// </summary>
		public void JoinOrCreateRoom(string mapKey, int maxPlayers, EGameMode gameMode, Action<bool> resultCallback)
		{
			_networkRoomJoiner.JoinToRandomRoom(gameMode, joined =>
			{
				if (joined)
					resultCallback(true);
				else
					_networkRoomCreator.CreateJoinRoom($"Room{UnityEngine.Random.Range(1000, 9999)}", mapKey, maxPlayers, gameMode, resultCallback);
			});
		}
	}
}
