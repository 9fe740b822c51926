/*
 * Turns a bot to face its movement and kills it once it gets near its target position. The target
 * is copied from the AI model's change event into a local field. When the bot dies, movement stops
 * and the AI model target is cleared. That same event then clears the local field, so the
 * self-kill check stops firing. Dispose drops the target subscription and the cached target.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonWayAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10f;
        private const float MinDistanceToRespawn = 2f;
        
        private readonly IBot _bot;

        private Vector3? _targetPosition;
        public BotPolygonWayAiLogic(IBot bot)
        {
            _bot = bot;

            _bot.AiModel.OnChangeTargetPosition += OnChangeTargetPosition;
            _bot.OnDie += OnDie;
        }

        private void OnChangeTargetPosition(Vector3? position)
        {
            _targetPosition = position;
        }
        
        private void OnDie()
        {
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _bot.AiModel.SetTargetPosition(null);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_targetPosition.HasValue)
            {
                // Coming within 2 units of the target deals damage equal to the bot's whole
                // current Hp, credited to its own Id.
                if (Vector3.Distance(_bot.Position, (Vector3)_targetPosition) <= MinDistanceToRespawn)
                {
                    _bot.Model.TakeDamage(_bot.Model.Hp, EHitType.Normal, EWeaponType.Default, "FistAttack", _bot.Id);
                }
            }

            if (_bot.Model.IsLive)
            {
                // Unlike the stand logic, the full 3D velocity is used here, and below speed 4 the
                // current facing is kept.
                if (_bot.Model.Velocity.magnitude >= 4f)
                {
                    var lookPoint = _bot.Position + _bot.Model.Velocity.normalized * 100f;
                    SetRotationToPosition(lookPoint, deltaTime);
                }
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var targetRotation = Quaternion.LookRotation(position - _bot.Position);
            var fromRotation = Quaternion.Euler(_bot.Model.Rotation);

            var lookRotation = Quaternion.Lerp(fromRotation, targetRotation, LookAtSpeed * deltaTime);
            
            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, lookRotation.eulerAngles.y));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);

            _bot.Model.SetLookPoint(position);
        }

        public void Dispose()
        {
            _bot.AiModel.OnChangeTargetPosition -= OnChangeTargetPosition;
            _targetPosition = null;
        }
    }
}
