/*
 * Builds a walking camera for a player from its spawn point info.
 */
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IWalkingCameraBuilder
    {
        void Build(IPlayer player, SpawnPointInfo playerSpawnPoint);
    }
}
