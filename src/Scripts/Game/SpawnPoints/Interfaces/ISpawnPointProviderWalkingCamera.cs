/*
 * Walking camera contract: a random airplane spawn point, or a lookup by Id.
 */
namespace GameCore.Game.SpawnPoints.Interfaces
{
	public interface ISpawnPointProviderWalkingCamera
	{
		SpawnPointInfo GetRandomAirplaneSpawnPoint();
		SpawnPointInfo GetSpawnPointById(string id);
	}
}
