/*
 * Spawns and respawns bots for a polygon mode with three placement schemes: stand bots at a free
 * stand point, area bots at a random area point, and way bot groups at per-bot start points with a
 * waypoint target. The Configure methods hook death events and start a coroutine through IUnityAPI
 * that waits two seconds before respawning. Single bots respawn only if the round is running and
 * the bot is local; a group respawns as a whole once its last member dies. All placement ends in
 * the private SpawnBot, which moves the bot while its nav mesh agent is off.
 */
using GameCore.Game.Characters.Bots.Enums;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using System.Collections;
using System.Collections.Generic;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotSpawnerPolygon : IBotSpawnerPolygon
    {
        private const float SpawnBotDelay = 2f;

        private readonly ISpawnPointProviderPolygon _spawnPointProvider;
        private readonly IUnityAPI _unityApi;
        private readonly IGameRoundController _gameRoundController;

        public BotSpawnerPolygon(
            ISpawnPointProviderPolygon spawnPointProvider,
            IUnityAPI unityApi,
            IGameRoundController gameRoundController)
        {
            _spawnPointProvider = spawnPointProvider;
            _unityApi = unityApi;
            _gameRoundController = gameRoundController;
        }

        public void ConfigureStandBotRespawn(IBot bot)
        {
            bot.Model.OnDie += (hitType, weaponData, damageOwnerId, weaponName, assaits) =>
            {
                _unityApi.StartCoroutineDelegate(SpawnDelay(EBotPolygonType.StandBot, bot, SpawnBotDelay));
            };
        }

        public void ConfigureAreaBotRespawn(IBot bot)
        {
            bot.Model.OnDie += (hitType, weaponData, damageOwnerId, weaponName, assaits) =>
            {
                _unityApi.StartCoroutineDelegate(SpawnDelay(EBotPolygonType.AreaBot, bot, SpawnBotDelay));
            };
        }

        public void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup)
        {
            foreach (var botInGroup in botsWayPointsGroup.GetBotsInGroup())
            {
                botInGroup.Model.OnDie += (hitType, weaponData, damageOwnerId, weaponName, assaits) =>
                {
                    // Every member's death runs this check, but only the death that leaves
                    // BotsAliveCount at zero starts the group respawn; in a group of three, the
                    // first two deaths do nothing.
                    if (botsWayPointsGroup.BotsAliveCount == 0)
                    {
                        _unityApi.StartCoroutineDelegate(SpawnDelayForGroup(botsWayPointsGroup, SpawnBotDelay));
                    }
                };
            }
        }

        private IEnumerator SpawnDelay(EBotPolygonType botType, IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);

            if (_gameRoundController.RoundInProgress && bot != null && bot.IsLocal)
            {
                // Any EBotPolygonType other than StandBot and AreaBot passes through without
                // spawning.
                if (botType == EBotPolygonType.StandBot)
                {
                    SpawnStandBot(bot);
                }
                else if (botType == EBotPolygonType.AreaBot)
                {
                    SpawnAreaBot(bot);
                }
            }
        }

        private IEnumerator SpawnDelayForGroup(IBotsPolygonWayPointsGroup botsGroup, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The group path waits and then respawns without checking the round state or whether
            // the bots are local.
            SpawnWayBotsGroup(botsGroup);
        }

        public void SpawnStandBot(IBot bot)
        {
            var spawnPoint = _spawnPointProvider.GetFreeStandPoint(SpawnBotDelay);
            SpawnBot(bot, spawnPoint);
        }

        public void SpawnAreaBot(IBot bot)
        {
            var spawnPoint = _spawnPointProvider.GetRandomAreaPoint();
            SpawnBot(bot, spawnPoint);
        }

        public void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup)
        {
            var bots = wayPointsGroup.GetBotsInGroup();

            foreach (var bot in bots)
            {
                // Key is the point the bot is placed at and Value is the waypoint it heads to;
                // GetPointForBot throws if the bot is not in the group.
                var botPoints = wayPointsGroup.GetPointForBot(bot);
                var startPoint = botPoints.Key;
                var wayPoint = botPoints.Value;

                SpawnBot(bot, startPoint);
                // The waypoint goes to both the avatar controller and the AI model, so movement
                // and AI get the same target.
                bot.ControllersContainer.AvatarController.SetTargetPosition(wayPoint.Position);
                bot.AiModel.SetTargetPosition(wayPoint.Position);
            }
        }

        private void SpawnBot(IBot bot, SpawnPointInfo spawnPoint)
        {
            // The nav mesh agent stays off through the move, Spawn and HP reset, and is turned
            // back on only at the end.
            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            bot.ControllersContainer.AvatarController.SetPosition(spawnPoint.Position);
            bot.ControllersContainer.AvatarController.SetRotation(spawnPoint.Rotation.eulerAngles);

            bot.Spawn();
            bot.Model.SetHp(bot.Model.MaxHp);

            bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
        }
    }
}
