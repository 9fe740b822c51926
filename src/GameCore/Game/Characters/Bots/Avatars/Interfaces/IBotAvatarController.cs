/*
 * Contract for driving a bot's avatar: position, rotation, velocity, collision, visibility,
 * flashing, navigation agent state, jumping, movement toward a target position, and destruction.
 * The same operations are also addressable as logic units through ILogic.
 */
using GameCore.Game.Characters.Bots.Avatars.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Avatars.Interfaces
{
    public interface IBotAvatarController : ILogic<EBotAvatarControllerLogicUnit>
    {
        bool NavMeshAgentState { get; }
        void SetPosition(Vector3 position);
        void SetRotation(Vector3 rotation);
        void SetVelocity(Vector3 velocity);
        void SetCollisionState(bool collisionState);
        void SetNavMeshAgentState(bool navMeshAgentState);
        void SetVisible(bool visible);
        void SetFlashing(float flashingTime);
        void Jump();
        void SetTargetPosition(Vector3 position);
        void SetMoveState(bool state);
        void Destroy();
    }
}
