/*
 * Landing area timer logic units: time left and animation level.
 */
namespace GameCore.Game.GameRound.Enums
{
    public enum EGameRoundLandingAreaLogicUnit
    {
        SetTimeLeft,
        SetAnimationLevel
    }
}
