/*
 * Aim state that picks a target character and locks it onto the AI model after a random delay of
 * 0.5 to 1.5 s. While a pending candidate stays alive and within 60 units, the delay counts down.
 * Otherwise the candidate is discarded and a new search runs in the same frame. Nothing happens
 * while the bot holds no weapon.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using General.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.States.Logics.Aim
{
    internal class BotAiFindTargetState : IBotAiState
    {
        private const float AttackDistance = 60;
        private const float MinDelayLockTarget = 0.5f;
        private const float MaxDelayLockTarget = 1.5f;
        
        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityAPI _unityAPI;
        
        private ICharacter _delayTargetCharacter;

        private float _delayLockTargetTimer;

        private Vector3 UpOffset = Vector3.up * 1.6f;

        public BotAiFindTargetState(IBot bot, ICharactersStorage charactersStorage, IUnityAPI unityAPI)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;
            _unityAPI = unityAPI;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (!_bot.WeaponsContainer.HasWeapon)
                return;
            
            // Line of sight is not checked again during the delay; only death or distance can
            // cancel the pending candidate.
            if (_delayTargetCharacter != null && _delayTargetCharacter.Model.IsLive &&
                Vector3.Distance(_bot.Position, _delayTargetCharacter.Position) < AttackDistance)
            {
                _delayLockTargetTimer -= deltaTime;
                if (_delayLockTargetTimer <= 0)
                {
                    _bot.AiModel.SetTargetCharacter(_delayTargetCharacter);
                    _delayTargetCharacter = null;
                }
            }
            else
            {
                _delayTargetCharacter = null;
                
                var layerToIgnore = ~((1 << LayerMask.NameToLayer("Player")) |
                             (1 << LayerMask.NameToLayer("Invisible Obstacle")));
                
                // Sorting by distance before the line-of-sight filter makes the linecasts run
                // nearest-first. Because LINQ is lazy, FirstOrDefault stops at the first visible,
                // live character that is not this bot.
                var target = _charactersStorage.GetCharacters()
                    .Where(c => Vector3.Distance(c.Position, _bot.Position) <= AttackDistance)
                    .OrderBy(c => Vector3.Distance(c.Position, _bot.Position))
                    .Where(c =>
                            c != _bot && c.Model.IsLive &&
                            !_unityAPI.PhysicsLinecast(_bot.Position + UpOffset, c.Position + UpOffset, layerToIgnore))
                    .FirstOrDefault();

                if (target != null)
                {
                    _delayTargetCharacter = target;
                    // Unity's float Random.Range includes both ends, so the delay falls in
                    // 0.5..1.5 s.
                    _delayLockTargetTimer = UnityEngine.Random.Range(MinDelayLockTarget, MaxDelayLockTarget);
                }
            }
        }
    }
}
