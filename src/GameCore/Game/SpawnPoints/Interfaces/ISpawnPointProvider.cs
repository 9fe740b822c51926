/*
 * Declares a provider of SpawnPointInfo values: a random point, a random free point given a
 * minimum distance, or all points.
 */
using System.Collections.Generic;

namespace GameCore.Game.SpawnPoints.Interfaces
{
    public interface ISpawnPointProvider
    {
        void Initialize();

        SpawnPointInfo GetRandomSpawnPoint();
        SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance);
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
