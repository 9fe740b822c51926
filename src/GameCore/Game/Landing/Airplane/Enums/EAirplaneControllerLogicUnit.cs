/*
 * Lists the logic units that IAirplaneController is keyed by, including GetJumpPoint.
 */
namespace GameCore.Game.Landing.Airplane.Enums
{
    public enum EAirplaneControllerLogicUnit
    {
        SetStartPosition, SetPositionFromView, StartMoving, SetAudioSource, ReturnAudioSource,
        JumpAreaChanged,
        
        GetCameraParent, GetJumpPoint
    }
}
