/*
 * Connects a bot's character model and its view through a binder keyed by an enum.
 * BinderInitialize registers listeners that carry position, rotation, velocity and move direction
 * from the view into the model. The other methods go the opposite way: they update the model where
 * needed and then send the matching event to the view. BinderInitialize has to run before any
 * other method, since every one of them uses the binder.
 */
using GameCore.Game.Characters.Bots.Avatars.Enums;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Characters.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Avatars.Controllers
{
    public class BotAvatarController : IBotAvatarController, ILogic<EBotAvatarControllerLogicUnit>
    {
        /// <summary>
        /// Cached only on this side; it starts as true and changes only through
        /// SetNavMeshAgentState.
        /// </summary>
        public bool NavMeshAgentState { get; private set; } = true;

        private const float JumpForce = 5;

        private readonly ICharacterModel _characterModel;
        
        private IBinder<EBotAvatarControllerLogicUnit> _binder;
        
        public BotAvatarController(ICharacterModel characterModel)
        {
            _characterModel = characterModel;
        }
        
        public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder)
        {
            _binder = binder;
                  
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPositionFromView, position =>
            {
                _characterModel.SetPosition(position, true);
                _characterModel.SetViewPosition(position);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotationFromView, _characterModel.SetRotation);
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocityFromView, _characterModel.SetVelocity);
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, direction =>
            {
                // The view's 3D direction is flattened to its x/z plane, normalized and doubled,
                // so (3, 0, 4) becomes (0.6, 0.8) and then (1.2, 1.6). A zero vector stays zero,
                // since Unity normalizes near-zero vectors to zero.
                var normalizedDirection = new Vector2(direction.x, direction.z).normalized * 2;
                _characterModel.SetMoveDirection(normalizedDirection);
            });
        }
        
        public void Jump()
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.TryJump, JumpForce);
        }

        /// <summary>
        /// Unlike rotation and velocity, the position is written both as the model position and as
        /// the view position before the view is told to move.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            _characterModel.SetPosition(position, true);
            _characterModel.SetViewPosition(position);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPosition, position);
        }
        
        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotation, rotation);
        }

        public void SetVelocity(Vector3 velocity)
        {
            _characterModel.SetVelocity(velocity);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocity, velocity);
        }

        /// <summary>
        /// Collision, flashing, move target, move state and jump reach only the view; the model is
        /// not updated for them.
        /// </summary>
        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetCollisionState, collisionState);
        }
        
        public void SetNavMeshAgentState(bool navMeshAgentState)
        {
            NavMeshAgentState = navMeshAgentState;
            
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetNavMeshAgentState, navMeshAgentState);
        }
        
        public void SetVisible(bool visible)
        {
            _characterModel.SetVisible(visible);
            
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVisible, visible);
        }
        
        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetFlashing, flashingTime);
        }
        
        public void SetTargetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, position);
        }

        public void SetMoveState(bool state)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveState, state);
        }

        public void Destroy()
        {
            // Destroy carries no payload, so null is passed as the event argument.
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.Destroy, null);
        }
    }
}
