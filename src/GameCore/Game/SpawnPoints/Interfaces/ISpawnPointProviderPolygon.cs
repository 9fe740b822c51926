/*
 * Declares a provider of several point kinds: one player point, random area points, free stand
 * points with a minimum distance, and lists of drop item, area and stand points.
 */
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using System.Collections.Generic;

namespace GameCore.Game.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderPolygon : ILogic<ESpawnPointProviderPolygonLogicUnit>
    {
        void Initialize();

        SpawnPointInfo GetPlayerPoint();
        SpawnPointInfo GetRandomAreaPoint();
        SpawnPointInfo GetFreeStandPoint(float minDistance);
        IList<SpawnPointInfo> GetAllDropItemsPoints();
        IList<SpawnPointInfo> GetAllAreaPoints();
        IList<SpawnPointInfo> GetAllStandPoints();
        /// <summary>
        /// Each way point group is a list of pairs of points.
        /// </summary>
        IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups();
    }
}
