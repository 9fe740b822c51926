/*
 * Lists the logic units that IWalkingCamera is keyed by.
 */
namespace GameCore.Game.WalkingCamera.Enums
{
    public enum EWalkingCameraLogicUnit
    {
        GetCameraParentFromView,
        
        GetCameraParent, SetRotation, SetPosition,
        GetDirection, GetDirectionFromView, Rotate
    }
}
