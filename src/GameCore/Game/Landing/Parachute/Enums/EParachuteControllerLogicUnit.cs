/*
 * Lists the logic units that IParachuteController is keyed by.
 */
namespace GameCore.Game.Landing.Parachute.Enums
{
    public enum EParachuteControllerLogicUnit
    {
        InitializeTimer, Destroy, SetPositionFromView, ParashuteOpened
    }
}
