/*
 * Holds a bot's AI decisions (target character, target position, move and aim states, shot
 * availability and aim dispersion) and announces changes through events. Each setter returns early
 * when the new value equals the stored one, so listeners hear only real changes. The constructor
 * sets the start states without raising any events.
 */
using System;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Model
{
    public class BotAiModel : IBotAiModel
    {
        public ICharacter TargetCharacter { get; private set; }
        public Vector3? TargetPosition { get; private set; }
        public EBotAiState CurrentAiMoveState { get; private set; }
        public EBotAiState CurrentAiAimState { get; private set; }
        public bool ShotAvaialble { get; private set; }
        public float TargetDipersion { get; private set; }

        public event Action<ICharacter> OnChangeTargetCharacter;
        public event Action<Vector3?> OnChangeTargetPosition;
        public event Action<EBotAiState> OnChangeBotMoveAiState;
        public event Action<EBotAiState> OnChangeBotAimState;
        public event Action<Vector3> OnAirdrop;
        public event Action<bool> OnChangeShotAvaialble;
        
        public BotAiModel(EBotAiState startMoveState, EBotAiState startAimState)
        {
            CurrentAiMoveState = startMoveState;
            CurrentAiAimState = startAimState;
        }
        
        public void SetCurrentAiMoveState(EBotAiState botAiState)
        {
            if (CurrentAiMoveState == botAiState)
                return;
            
            CurrentAiMoveState = botAiState;
            OnChangeBotMoveAiState?.Invoke(botAiState);
        }

        public void SetCurrentAiAimState(EBotAiState botAiState)
        {
            if (CurrentAiAimState == botAiState)
                return;
            
            CurrentAiAimState = botAiState;
            OnChangeBotAimState?.Invoke(botAiState);
        }
        
        public void SetTargetCharacter(ICharacter character)
        {
            if (TargetCharacter == character)
                return;
            
            TargetCharacter = character;
            OnChangeTargetCharacter?.Invoke(character);
        }

        public void SetTargetPosition(Vector3? position)
        {
            // This is a lifted nullable comparison: two nulls are equal, and null against a value
            // is not. Two values use Unity's Vector3 ==, which treats vectors closer than about
            // 1e-5 as equal, so tiny moves raise no event.
            if (TargetPosition == position)
                return;
            
            TargetPosition = position;
            OnChangeTargetPosition?.Invoke(position);
        }

        public void SetShotAvaialble(bool available)
        {
            if (ShotAvaialble == available)
                return;

            ShotAvaialble = available;
            OnChangeShotAvaialble?.Invoke(available);
        }

        /// <summary>
        /// Only stores the value; no event is raised when dispersion changes.
        /// </summary>
        public void SetLockTargetDispersion(float dipersion)
        {
            if (TargetDipersion == dipersion)
                return;
            
            TargetDipersion = dipersion;
        }

        /// <summary>
        /// Keeps no state; it only passes the position on to OnAirdrop subscribers.
        /// </summary>
        public void RaiseOnAirdrop(Vector3 position)
        {
            OnAirdrop?.Invoke(position);
        }
        
        public void Dispose()
        {
            // Drops the subscribers of these four events; OnAirdrop and OnChangeShotAvaialble keep
            // theirs.
            OnChangeTargetCharacter = null;
            OnChangeTargetPosition = null;
            OnChangeBotMoveAiState = null;
            OnChangeBotAimState = null;
        }
    }
}
