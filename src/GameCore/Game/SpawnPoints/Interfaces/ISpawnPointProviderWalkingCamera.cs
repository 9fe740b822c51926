/*
 * Declares the walking camera spawn point provider, returning a random point or a point by id.
 */
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;

namespace GameCore.Game.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderWalkingCamera : ILogic<ESpawnPointProviderWalkingCameraLogicUnit>
    {
        void Initialize();

        SpawnPointInfo GetRandomAirplaneSpawnPoint();
        SpawnPointInfo GetSpawnPointById(string id);
    }
}
