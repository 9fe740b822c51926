/*
 * Keeps a bot turned toward where it is moving on each update. The horizontal part of its model
 * velocity picks a point 100 units ahead, the bot's yaw eases toward that point, and its weapon
 * and model look point are set to the same point.
 */
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonStandAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10f;
        
        private readonly IBot _bot;

        public BotPolygonStandAiLogic(IBot bot)
        {
            _bot = bot;
        }
        
        public void CustomUpdate(float deltaTime)
        {
            var velocity = _bot.Model.Velocity;
            // The threshold uses the full 3D speed, because y is zeroed only afterwards; below
            // speed 4 the bot faces Vector3.left.
            if (velocity.magnitude < 4f)
                velocity = Vector3.left;
            velocity.y = 0f;
            var lookPoint = _bot.Position + velocity.normalized * 100f;
            SetRotationToPosition(lookPoint, deltaTime);
        }
        
        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var targetRotation = Quaternion.LookRotation(position - _bot.Position);
            var fromRotation = Quaternion.Euler(_bot.Model.Rotation);
                
            // Lerp clamps its factor to 0..1, so at 60 fps it moves about 0.17 of the way each
            // frame, and a deltaTime of 0.1 or more snaps straight to the target.
            var lookRotation = Quaternion.Lerp(fromRotation, targetRotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, lookRotation.eulerAngles.y));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            
            _bot.Model.SetLookPoint(position);
        }
        
        public void Dispose()
        {
        }
    }
}
