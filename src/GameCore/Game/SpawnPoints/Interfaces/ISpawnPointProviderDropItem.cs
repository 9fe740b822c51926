/*
 * Spawn point provider that is also logic keyed by drop-item units.
 */
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;

namespace GameCore.Game.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderDropItem : ISpawnPointProvider, ILogic<ESpawnPointProviderDropItemLogicUnit>
    {
    }
}
