/*
 * Commands a bot avatar controller handles through ILogic: placement, visibility, flashing,
 * collision, navigation agent, movement, jumping and destruction.
 */
namespace GameCore.Game.Characters.Bots.Avatars.Enums
{
    public enum EBotAvatarControllerLogicUnit
    {
        SetPosition,
        SetRotation,
        SetVelocity,
        SetVisible,
        SetFlashing,
        SetCollisionState,
        SetNavMeshAgentState,
        SetMoveTargetPosition,
        SetMoveState,
        TryJump,
        SetPositionFromView,
        SetRotationFromView,
        SetVelocityFromView,
        SetMoveDirectionFromView,
        Destroy
    }
}
