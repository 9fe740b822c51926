/*
 * Lists the logic units that ILockTargetController is keyed by.
 */
namespace GameCore.Game.TargetLock.Enums
{
    public enum ELockTargetLogicUnit
    {
        FindedTarget, FindTargetFromPlayers
    }
}
