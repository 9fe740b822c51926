/*
 * Aim state that holds on to the current target character. On each update it drops the target if
 * the target is dead or farther than 60 units away. Otherwise it runs a linecast between head
 * heights to report whether a shot is clear, and drops the target once the line stays blocked for
 * about one second.
 */
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using General.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.States.Logics.Aim
{
    public class BotAiAttackTargetState : IBotAiState
    {
        private const float AttackDistance = 60;
        private const float MinAngleToAttack = 10;
        private const float ResetTimerDuration = 1.0f;

        private readonly IBot _bot;
        private readonly IUnityAPI _unityAPI;
        
        private float? _resetTargetTimer;
        
        private Vector3 UpOffset = Vector3.up * 1.6f;

        public BotAiAttackTargetState(IBot bot, IUnityAPI unityAPI)
        {
            _bot = bot;
            _unityAPI = unityAPI;
        }
        
        public void CustomUpdate(float deltaTime)
        {
            var character = _bot.AiModel.TargetCharacter;

            if (!character.Model.IsLive || Vector3.Distance(_bot.Position, character.Position) > AttackDistance)
            {
                _resetTargetTimer = null;
                _bot.AiModel.SetTargetCharacter(null);
                return;
            }

            // NameToLayer gives layer indices, and shifting and inverting them makes a mask of
            // every layer except those two, so only other geometry can block the line.
            var layerToIgnore = ~((1 << LayerMask.NameToLayer("Player")) |
                                  (1 << LayerMask.NameToLayer("Invisible Obstacle")));
            var bloked = _unityAPI.PhysicsLinecast(_bot.Position + UpOffset, character.Position + UpOffset, layerToIgnore);
            
            _bot.AiModel.SetShotAvaialble(!bloked);
            
            if (bloked)
            {
                // The first blocked frame only arms a 1 s timer, later blocked frames count it
                // down, and any clear frame disarms it, so only continuous blocking loses the
                // target.
                if (_resetTargetTimer != null)
                {
                    _resetTargetTimer -= deltaTime;
                    if (_resetTargetTimer <= 0)
                    {
                        _resetTargetTimer = null;
                        _bot.AiModel.SetTargetCharacter(null);
                    }
                }
                else
                {
                    _resetTargetTimer = ResetTimerDuration;
                }
            }
            else
            {
                _resetTargetTimer = null;
            }
        }
    }
}
