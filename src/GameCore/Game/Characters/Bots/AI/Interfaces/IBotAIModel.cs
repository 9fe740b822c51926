/*
 * Declares the state a bot's AI works with: a target character or position, separate move and aim
 * states, shot availability and target dispersion. Each value has a setter and a change event, so
 * consumers can subscribe rather than poll.
 */
using System;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Interfaces
{
    public interface IBotAiModel : IDisposable
    {
        ICharacter TargetCharacter { get; }
        /// <summary>
        /// May be null; SetTargetPosition also accepts null.
        /// </summary>
        Vector3? TargetPosition { get; }
        EBotAiState CurrentAiMoveState { get; }
        EBotAiState CurrentAiAimState { get; }
        bool ShotAvaialble { get; }
        float TargetDipersion { get; }
        event Action<ICharacter> OnChangeTargetCharacter;
        event Action<Vector3?> OnChangeTargetPosition;
        event Action<EBotAiState> OnChangeBotMoveAiState;
        event Action<EBotAiState> OnChangeBotAimState;
        /// <summary>
        /// Unlike the other events, this one has no backing property and is triggered through
        /// RaiseOnAirdrop.
        /// </summary>
        event Action<Vector3> OnAirdrop;
        event Action<bool> OnChangeShotAvaialble;
        void SetTargetCharacter(ICharacter character);
        void SetTargetPosition(Vector3? position);
        void SetCurrentAiMoveState(EBotAiState botAiState);
        void SetCurrentAiAimState(EBotAiState botAiState);
        void SetLockTargetDispersion(float dipersion);
        void SetShotAvaialble(bool available);
        void RaiseOnAirdrop(Vector3 position);
    }
}
