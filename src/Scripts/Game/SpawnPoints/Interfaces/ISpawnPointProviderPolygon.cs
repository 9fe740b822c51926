/*
 * Polygon spawn contract: a fixed player point, a random area point, a stand point chosen by its
 * distance from characters, and the full point collections.
 */
using System.Collections.Generic;

namespace GameCore.Game.SpawnPoints.Interfaces
{
	public interface ISpawnPointProviderPolygon
	{
		SpawnPointInfo GetPlayerPoint();
		SpawnPointInfo GetRandomAreaPoint();
		SpawnPointInfo GetFreeStandPoint(float radius);
		IList<SpawnPointInfo> GetAllDropItemsPoints();
		IList<SpawnPointInfo> GetAllAreaPoints();
		IList<SpawnPointInfo> GetAllStandPoints();
		IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups();
	}
}
