/*
 * Declares the airplane spawn point provider, which returns a random point, a far point relative
 * to a given position, a point by name, or all points.
 */
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderAirplane : ILogic<ESpawnPointProviderAirplaneLogicUnit>
    {
        void Initialize();

        SpawnPointInfo GetRandomAirplaneSpawnPoint();
        SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position);
        SpawnPointInfo GetSpawnPointById(string name);
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
