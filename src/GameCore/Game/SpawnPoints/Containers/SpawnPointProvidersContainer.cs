/*
 * Groups the five spawn point providers passed to the constructor (player, drop item, landing
 * area, airplane and walking camera) and initializes them together. Each provider is exposed as a
 * read-only property, so callers can reach every provider through one object.
 */
using GameCore.Game.SpawnPoints.Containers.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;

namespace GameCore.Game.SpawnPoints.Containers
{
	public class SpawnPointProvidersContainer : ISpawnPointProvidersContainer
	{
		public SpawnPointProvidersContainer(
			ISpawnPointProviderPlayer spawnPointProviderPlayer,
			ISpawnPointProviderDropItem spawnPointProviderDropItem,
			ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
			ISpawnPointProviderAirplane spawnPointProviderAirplane,
			ISpawnPointProviderWalkingCamera spawnPointProviderWalkingCamera
		)
		{
			SpawnPointProviderPlayer = spawnPointProviderPlayer;
			SpawnPointProviderDropItem = spawnPointProviderDropItem;
			SpawnPointProviderLandingArea = spawnPointProviderLandingArea;
			SpawnPointProviderAirplane = spawnPointProviderAirplane;
			SpawnPointProviderWalkingCamera = spawnPointProviderWalkingCamera;
		}

		public ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
		public ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
		public ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
		public ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
		public ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }

		/// <summary>
		/// Calls each provider's Initialize in a fixed order; the binder-based controllers must
		/// already have their binder set, because they read their spawn points during Initialize.
		/// </summary>
		public void Initialize()
		{
			SpawnPointProviderPlayer.Initialize();
			SpawnPointProviderDropItem.Initialize();
			SpawnPointProviderLandingArea.Initialize();
			SpawnPointProviderAirplane.Initialize();
			SpawnPointProviderWalkingCamera.Initialize();
		}
	}
}
