/*
 * Move state that wanders between random spawn points that pass the death area radius check. A
 * random 3 to 15 s timer periodically clears the AI model target position and returns for that
 * frame. Otherwise, with no target it picks a new point. Once within 5 units of the target, it
 * picks again only if that target no longer passes the check, so the bot stays at a point that is
 * still valid.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.States.Logics.Move
{
    internal class BotAiMoveInDeathAreaState : IBotAiState
    {
        private const float CompleteDistanceToTargetPoint = 5f;
        private const float MinStopDelay = 3f;
        private const float MaxStopDelay = 15f;

        private readonly IBot _bot;
        private readonly ISpawnPointProvider _pointProvider;
        private readonly IDeathAreaController _deathAreaController;

        private float _stopTimer;

        public BotAiMoveInDeathAreaState(IBot bot, ISpawnPointProvider spawnPointProvider, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _pointProvider = spawnPointProvider;
            _deathAreaController = deathAreaController;
            
            _stopTimer = UnityEngine.Random.Range(MinStopDelay, MaxStopDelay);
        }

        public void CustomUpdate(float deltaTime)
        {
            _stopTimer -= deltaTime;
            if (_stopTimer <= 0)
            {
                _stopTimer = UnityEngine.Random.Range(MinStopDelay, MaxStopDelay);
                _bot.AiModel.SetTargetPosition(null);
                return;
            }
            
            if (_bot.AiModel.TargetPosition == null)
            {
                FindMoveTargetPoint();
            }
            else
            {
                if (Vector3.Distance(_bot.AiModel.TargetPosition.Value, _bot.Position) <= CompleteDistanceToTargetPoint)
                {
                    if (!_deathAreaController.CheckPointInRadius(_bot.AiModel.TargetPosition.Value))
                    {
                        FindMoveTargetPoint();
                    }
                }
            }
        }

        private void FindMoveTargetPoint()
        {
            // Ordering by Random.value shuffles the points, and FirstOrDefault then takes the
            // first one that is more than 5 units away and passes the check. If none qualifies,
            // the target stays null and the search repeats on the next update.
            var point = _pointProvider.GetAllSpawnPoints()
                .OrderBy(p => UnityEngine.Random.value)
                .FirstOrDefault(p => Vector3.Distance(p.Position, _bot.Position) > CompleteDistanceToTargetPoint
                    && _deathAreaController.CheckPointInRadius(p.Position));

            if (point != null)
            {
                _bot.AiModel.SetTargetPosition(point.Position);
            }
        }
    }
}
