/*
 * Lists the logic units that IAirplaneCameraController is keyed by.
 */
namespace GameCore.Game.Landing.Airplane.Enums
{
    public enum EAirplaneCameraLogicUnit
    {
        SetCameraParent, 
        
        SetAimDirection, SetRotation, SetLateUpdateState,
        GetRotationFromView, SetNearCamera
        
    }
}
