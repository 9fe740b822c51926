/*
 * Player spawn provider contract: a random point, a random point kept minDistance from characters,
 * and all points.
 */
using System.Collections.Generic;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;

namespace GameCore.Game.SpawnPoints.Interfaces
{
	public interface ISpawnPointProviderPlayer : ISpawnPointProvider, ILogic<ESpawnPointProviderPlayerLogicUnit>
	{
		SpawnPointInfo GetRandomSpawnPoint();
		SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance);
		IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
	}
}
