using System.Collections.Generic;

namespace GameCore.Game.SpawnPoints.Interfaces
{
	public interface ISpawnPointProviderPlayer : ISpawnPointProvider
	{
		SpawnPointInfo GetRandomSpawnPoint();
		SpawnPointInfo GetRandomFreeSpawnPoint(float v);
		IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
	}
}
