/*
 * Following camera logic units: position, rotation and field of view.
 */
namespace GameCore.Game.FollowingCamera.Enums
{
    public enum EFollowingCamera
    {
        SetPosition,
        SetRotation,
        SetFieldOfView
    }
}
