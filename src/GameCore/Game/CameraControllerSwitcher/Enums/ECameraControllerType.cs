/*
 * Camera controller kinds that a camera switcher keys its controllers by; None is the default
 * value.
 */
namespace GameCore.Game.CameraControllerSwitcher.Enums
{
    public enum ECameraControllerType
    {
        None,
        FirstPerson,
        ThirdPerson,
        AirplaneCamera,
        FollowingCamera,
    }
}
