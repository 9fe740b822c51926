/*
 * Tracks a character's kills, deaths and assists and keeps them in step with networked player
 * properties. A setter stores the value, raises OnChange, then writes the property once properties
 * are attached. A property-change callback reads the value back and raises OnChange without
 * writing again. The counts also round-trip through a "kills:deaths:assists" string. Dispose
 * clears listeners and detaches the three callbacks.
 */
using System;
using GameCore.Game.Characters.Containers.Interfaces;
using General.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers
{
	public class StatisticContainer : IStatisticContainer, ISerializableObject, IDisposable
	{
		public event Action OnChange;

		public int Kills { get;  private set; }

		public int Deaths { get; private set; }

		public int Assists { get; private set; }

		private const string KillsKey = "kills";

		private const string DeathsKey = "deaths";

		private const string AssistsKey = "assists";

		/// <summary>
		/// Stays null until SetNetworkPlayerProperties runs; until then the setters only update
		/// local values.
		/// </summary>
		private INetworkProperties _networkPlayerProperties;

		public void SetKills(int kills)
		{
			Kills = kills;
			OnChange?.Invoke();
			_networkPlayerProperties?.SetProperty(KillsKey, Kills);
		}

		public void SetDeaths(int deaths)
		{
			Deaths = deaths;
			OnChange?.Invoke();
			_networkPlayerProperties?.SetProperty(DeathsKey, Deaths);
		}

		public void SetAssists(int assists)
		{
			Assists = assists;
			OnChange?.Invoke();
			_networkPlayerProperties?.SetProperty(AssistsKey, assists);
		}

		public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
		{
			if (networkPlayerProperties == null)
			{
				throw new ArgumentNullException(nameof(networkPlayerProperties));
			}

			_networkPlayerProperties = networkPlayerProperties;
			// Dispose unsubscribes these callbacks from this same object, so it must still be the
			// one stored when Dispose runs.
			_networkPlayerProperties.SubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
			_networkPlayerProperties.SubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
			_networkPlayerProperties.SubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
		}

		private void UpdateKillsFromProperties()
		{
			object kills = _networkPlayerProperties.GetProperty(KillsKey);

			// A null value means the property is not set yet. Otherwise it is unboxed as int, so
			// it must have been stored as an int, as the setters do.
			if (kills != null)
			{
				Kills = (int)kills;
				OnChange?.Invoke();
			}
		}

		private void UpdateDeathsFromProperties()
		{
			object deaths = _networkPlayerProperties.GetProperty(DeathsKey);

			if (deaths != null)
			{
				Deaths = (int)deaths;
				OnChange?.Invoke();
			}
		}

		private void UpdateAssistsFromProperties()
		{
			object assists = _networkPlayerProperties.GetProperty(AssistsKey);

			if (assists != null)
			{
				Assists = (int)assists;
				OnChange?.Invoke();
			}
		}

		public string Serialize()
		{
			return $"{Kills}:{Deaths}:{Assists}";
		}

		/// <summary>
		/// For example, "3:1:2" gives Kills 3, Deaths 1 and Assists 2. This raises no OnChange and
		/// writes nothing to the network, and null or empty input leaves the counts unchanged.
		/// </summary>
		public void Deserialize(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}

			string[] data = value.Split(':');
			Kills = int.Parse(data[0]);
			Deaths = int.Parse(data[1]);
			Assists = int.Parse(data[2]);
		}

		public void Dispose()
		{
			// Listeners are dropped first so that no teardown work reaches subscribers.
			OnChange = null;

			if (_networkPlayerProperties != null)
			{
				_networkPlayerProperties.UnSubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
				_networkPlayerProperties.UnSubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
				_networkPlayerProperties.UnSubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
			}
		}
	}
}
