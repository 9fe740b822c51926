/*
 * Places a player at a spawn point, with an invulnerability flag and fade variants. One fade
 * overload takes a completion callback, and the airdrop variant takes no invulnerability flag.
 */
using System;

namespace GameCore.Game.Characters.Player.Interfaces
{
    public interface IPlayerSpawnerBehavior
    {
        void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability);
        void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability);
        void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability, Action onSpawned);

        void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint);
    }
}
