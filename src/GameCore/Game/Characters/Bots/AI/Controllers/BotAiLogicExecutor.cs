/*
 * Runs a bot's per-frame aiming and shooting and reacts to its AI model's events. The constructor
 * subscribes to the target-character, target-position and airdrop events, and Dispose removes the
 * same three handlers. During an airdrop, from OnAirdrop until the hitting controller reports
 * touching ground, new target positions are ignored and this class keeps the nav mesh agent off.
 * CustomUpdate does nothing while the bot is not alive.
 */
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Controllers;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Controllers
{
    public class BotAiLogicExecutor : IBotAiExecutor
    {
        private const float LookAtSpeed = 10f;

        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;

        /// <summary>
        /// Built for the current target with the model's dispersion; null means the bot faces its
        /// travel direction.
        /// </summary>
        private LockTarget _lockTarget;
        private bool _airdropInProcess;

        public BotAiLogicExecutor(IBot bot)
        {
            _bot = bot;
            _aiModel = bot.AiModel;

            _aiModel.OnChangeTargetCharacter += OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition += OnChangeTargetPosition;
            _aiModel.OnAirdrop += OnAirdrop;
        }

        private void OnChangeTargetCharacter(ICharacter targetCharacter)
        {
            _lockTarget = targetCharacter != null
                ? new LockTarget(_bot, targetCharacter, _aiModel.TargetDipersion)
                : null;
        }

        private void OnChangeTargetPosition(Vector3? targetPosition)
        {
            if (_airdropInProcess)
            {
                return;
            }
            
            // Turning movement on also re-enables the nav mesh agent; a null position only stops
            // movement and leaves the agent as it is.
            if (targetPosition.HasValue)
            {
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                _bot.ControllersContainer.AvatarController.SetMoveState(true);
                _bot.ControllersContainer.AvatarController.SetTargetPosition(targetPosition.Value);
            }
            else
            {
                _bot.ControllersContainer.AvatarController.SetMoveState(false);
            }
        }

        private void OnAirdrop(Vector3 position)
        {
            _airdropInProcess = true;

            // The agent is switched off before the bot is placed at the drop position and spawned;
            // it comes back on in OnTouchGround.
            _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
            _bot.ControllersContainer.ParachuteController.InitializeAirdrop(1f);
            _bot.ControllersContainer.AvatarController.SetPosition(position);
            _bot.Spawn();
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;
        }

        private void OnTouchGround()
        {
            if (_airdropInProcess)
            {
                _airdropInProcess = false;
                // The handler removes itself, so each airdrop listens for one touch-down only.
                _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;
                _bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.Model.IsLive)
            {
                UpdateRotation(deltaTime);
                UpdateShooting(deltaTime);
            }
        }

        private void UpdateRotation(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                var velocity = _bot.Model.Velocity;

                // Below speed 4 the real velocity is replaced by Vector3.one, which after y is
                // zeroed gives (1, 0, 1), so a slow bot turns toward the diagonal between world x
                // and z.
                if (velocity.magnitude < 4)
                {
                    velocity = Vector3.one;
                }

                velocity.y = 0;

                // A point 100 units ahead along the flattened direction serves as the look target.
                var destinationPoint = _bot.Position + velocity.normalized * 100;
                SetRotationToPosition(destinationPoint, deltaTime);
            }
        }

        private void UpdateShooting(float deltaTime)
        {
            // Fires only when the bot has a target, the model allows shots, the bot is not
            // invulnerable and the current weapon is ready.
            if (_aiModel.TargetCharacter != null &&
                _aiModel.ShotAvaialble &&
                !_bot.IsInvulnerability &&
                _bot.WeaponsContainer.HasWeapon &&
                _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable())
            {
                _bot.WeaponsContainer.CurrentWeapon.ShotToWeaponDirection();
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var rotationLookTo = Quaternion.LookRotation(position - _bot.Position);
            var remoteControllerRotation = Quaternion.Euler(_bot.Model.Rotation);
            // Eases from the model's current rotation: with deltaTime 0.02 the factor is 0.2,
            // covering about a fifth of the angle per frame.
            var resultRotation = Quaternion.Lerp(remoteControllerRotation, rotationLookTo, LookAtSpeed * deltaTime);

            // Only yaw goes to the avatar, while the weapon gets the full point, including its
            // height.
            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, resultRotation.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);

            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
            _aiModel.OnChangeTargetCharacter -= OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition -= OnChangeTargetPosition;
            _aiModel.OnAirdrop -= OnAirdrop;
        }
    }
}
