/*
 * Commands an avatar camera controller handles through its ILogic interface, covering aim
 * direction, rotation, parent, late-update state, field of view, offsets, upward shot kick, near
 * distance and angle clamp.
 */
namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Логика контроллера камеры.
    /// </summary>
    public enum ECameraLogicUnit
    {
        /// <summary>
        /// Установить направления прицела.
        /// </summary>
        SetAimDirection,

        SetRotation,
        
        SetCameraParent,

        SetLateUpdateState,
        
        SetFovParams,
        
        GetRotationFromView,
        
        SetCameraOffsets,
        
        ShotUp,

        GetCameraOffsetsFromView,
        
        SetNearCamera,
        
        SetCameraAngleClamp,
    }
}
