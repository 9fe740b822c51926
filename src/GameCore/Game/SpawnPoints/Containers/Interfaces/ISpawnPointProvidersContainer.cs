/*
 * Declares a container exposing five spawn point providers, one each for player, drop items,
 * landing area, airplane and walking camera, plus an Initialize method.
 */
using GameCore.Game.SpawnPoints.Interfaces;

namespace GameCore.Game.SpawnPoints.Containers.Interfaces
{
    public interface ISpawnPointProvidersContainer
    {
        ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
        ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
        ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
        ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
        ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }

        void Initialize();
    }
}
