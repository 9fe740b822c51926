/*
 * Drives a deathmatch bot with two state machines run side by side: one for movement (idle, moving
 * to a point, stopping) and one for aiming (searching for a target or attacking it). Bot spawn and
 * death events and change events from the bot's AI model switch the machines' states, and each
 * switch is written back to the model as its current move or aim state. The state objects do the
 * per-frame work, and CustomUpdate only ticks both machines for a local, living bot. Dispose
 * removes every handler the constructor added.
 */
using System;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.AI.States.Logics.Aim;
using GameCore.Game.Characters.Bots.AI.States.Logics.Move;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using General.Interfaces;
using General.SimpleFsm;
using General.SimpleFsm.Interfaces;
using UnityEngine;
using Unity.API.Interfaces;

namespace GameCore.Game.Characters.Bots.AI.Controllers
{
    public class BotDeathmatchAiLogic : IBotAiLogic
    {
        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IBotAiModel _aiModel;

        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;

        private readonly IBotAiState _findsTargetState;
        private readonly IBotAiState _attacksTargetState;
        private readonly IBotAiState _moveState;
        private readonly IBotAiState _stopState;

        public BotDeathmatchAiLogic(IBot bot, ICharactersStorage charactersStorage, ISpawnPointProvider spawnPointProvider,
                IUnityAPI unityAPI)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;

            // The AI model is both the source of target-change events and the place where the
            // chosen states are recorded, so it is cached once and shared by all handlers.
            _aiModel = _bot.AiModel;

            // Gives the Nothing state in both machines a handler that does no work, so ticking an
            // idle machine is harmless.
            Action<float> emptyMethod = dt => { };

            _findsTargetState = new BotAiFindTargetState(bot, _charactersStorage, unityAPI);
            _attacksTargetState = new BotAiAttackTargetState(bot, unityAPI);
            _moveState = new BotAiMoveState(bot, spawnPointProvider);
            _stopState = new BotAiStopState(bot);

            // Movement starts in Moving and aiming in FindsTarget, the same pair OnBotSpawn sets
            // again on each spawn.
            _moveFsm = new SimpleFsm<EBotAiState>(EBotAiState.Moving);
            _moveFsm.AddState(EBotAiState.Nothing, emptyMethod);
            _moveFsm.AddState(EBotAiState.Moving, _moveState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.Stopping, _stopState.CustomUpdate);

            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.FindsTarget);
            _aimFsm.AddState(EBotAiState.Nothing, emptyMethod);
            _aimFsm.AddState(EBotAiState.FindsTarget, _findsTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, _attacksTargetState.CustomUpdate);

            // Handlers are bound last, so any event that arrives finds both machines with all
            // their states registered.
            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            _bot.OnSpawn += OnBotSpawn;
            _bot.OnDie += OnBotDie;

            _aiModel.OnChangeTargetCharacter += OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition += OnChangeTargetPosition;
            _aiModel.OnChangeBotMoveAiState += OnChangeAiMoveState;
        }

        private void OnBotSpawn()
        {
            // Only the local instance of a bot runs its AI; for a non-local bot these handlers
            // leave the machines and the model untouched.
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);

                _bot.AiModel.SetCurrentAiMoveState(EBotAiState.Moving);
                _bot.AiModel.SetCurrentAiAimState(EBotAiState.FindsTarget);
            }
        }

        private void OnBotDie()
        {
            if (_bot.IsLocal)
            {
                // On death both machines go to Nothing and the movement target is cleared, so a
                // respawn starts from the states OnBotSpawn sets rather than from what the bot was
                // doing when it died.
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);
                _aiModel.SetTargetPosition(null);

                _aiModel.SetCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        private void OnChangeTargetCharacter(ICharacter character)
        {
            if (_bot.IsLocal)
            {
                // A null character means the target was lost, so aiming falls back to searching;
                // any non-null character is attacked.
                var newState = character == null ? EBotAiState.FindsTarget : EBotAiState.AttacksTarget;
                _aimFsm.Advance(newState);

                _aiModel.SetCurrentAiAimState(newState);
            }
        }

        private void OnChangeTargetPosition(Vector3? position)
        {
            if (_bot.IsLocal)
            {
                // A target position keeps the bot moving; a null position switches movement to
                // Stopping.
                var newState = position.HasValue ? EBotAiState.Moving : EBotAiState.Stopping;
                _moveFsm.Advance(newState);

                _aiModel.SetCurrentAiMoveState(newState);
            }
        }

        private void OnChangeAiMoveState(EBotAiState state)
        {
            // Skips the switch when the machine is already in the requested state, so a repeated
            // request neither re-advances nor re-records the same state.
            if (_bot.IsLocal && _moveFsm.CurrentState != state)
            {
                _moveFsm.Advance(state);

                _aiModel.SetCurrentAiMoveState(state);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Remote and dead bots are not ticked at all; otherwise the move machine runs before
            // the aim machine each frame.
            if (_bot.IsLocal == false || _bot.Model.IsLive == false)
                return;

            _moveFsm.CustomUpdate(deltaTime);
            _aimFsm.CustomUpdate(deltaTime);
        }

        private void ShowDebugLines()
        {
            // Red line to the target character, magenta line to the movement target, or a blue
            // upward ray when there is no movement target; these draw only in the Unity editor's
            // Scene view.
            if (_aiModel.TargetCharacter != null)
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);

            if (_aiModel.TargetPosition.HasValue)
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            else
                Debug.DrawRay(_bot.Position, Vector3.up, Color.blue);
        }

        public void Dispose()
        {
            // Unsubscribes the five handlers bound in ConfigureBindEvents.
            _bot.OnSpawn -= OnBotSpawn;
            _bot.OnDie -= OnBotDie;

            _aiModel.OnChangeTargetCharacter -= OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition -= OnChangeTargetPosition;
            _aiModel.OnChangeBotMoveAiState -= OnChangeAiMoveState;
        }
    }
}
