/*
 * Respawns ordinary bots and places them at spawn points. ConfigureBotRespawn hooks a bot's death
 * event so that two seconds later SpawnDelay respawns it, with invulnerability, at a random free
 * player spawn point, provided the round is still running and the bot is local. SpawnBot and
 * SpawnBotInLangingArea differ only in which spawn point provider they pass to the private
 * SpawnBot overload. Both switch the avatar's nav mesh agent off for the move and back on
 * afterwards.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using System.Collections;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotSpawner : IBotSpawner
    {
        private const float SpawnBotDelay = 2f;

        private readonly ISpawnPointProviderPlayer _spawnPointProvider;
        private readonly ISpawnPointProviderLandingArea _spawnPointProviderLandingArea;
        private readonly IGameRoundController _gameRoundController;
        private readonly IUnityAPI _unityApi;

        public BotSpawner(
            ISpawnPointProviderPlayer spawnPointProvider,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
            IGameRoundController gameRoundController,
            IUnityAPI unityApi)
        {
            _spawnPointProvider = spawnPointProvider;
            _spawnPointProviderLandingArea = spawnPointProviderLandingArea;
            _gameRoundController = gameRoundController;
            _unityApi = unityApi;
        }

        public void ConfigureBotRespawn(IBot bot)
        {
            // Each call adds another handler, so configuring the same bot twice schedules two
            // respawns per death; the death arguments are ignored.
            bot.Model.OnDie += (hitType, weaponData, damageOwnerId, weaponName, assaits) =>
            {
                _unityApi.StartCoroutineDelegate(SpawnDelay(bot, SpawnBotDelay));
            };
        }

        private IEnumerator SpawnDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The checks run after the wait, so a round that ended or a bot that stopped being
            // local during the two seconds leads to no respawn.
            if (_gameRoundController.RoundInProgress && bot != null && bot.IsLocal)
            {
                SpawnBot(bot, true);
            }
        }

        public void SpawnBot(IBot bot, bool invulnerability)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);

            SpawnBot(bot, _spawnPointProvider, invulnerability);

            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        public void SpawnBotInLangingArea(IBot bot)
        {
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);

            SpawnBot(bot, _spawnPointProviderLandingArea, false);

            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }

        private void SpawnBot(IBot bot, ISpawnPointProvider spawnPointProvider, bool invulnerability)
        {
            var spawnPoint = spawnPointProvider.GetRandomFreeSpawnPoint(10f);

            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);

            bot.Spawn();

            if (invulnerability)
            {
                bot.StartInvulnerability();
            }

            // Health is reset to MaxHp last, after Spawn and the optional invulnerability.
            bot.Model.SetHp(bot.Model.MaxHp);
        }
    }
}
