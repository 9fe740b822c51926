/*
 * Round timer logic units, with the same members as the landing area enum.
 */
namespace GameCore.Game.GameRound.Enums
{
    public enum EGameRoundLogicUnit
    {
        SetTimeLeft,
        SetAnimationLevel
    }
}
