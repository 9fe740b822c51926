/*
 * Declares a receiver that takes an ILockTarget through SetLockTarget.
 */
namespace GameCore.Game.TargetLock.Interfaces
{
    public interface IHaveLockTarget
    {
        void SetLockTarget(ILockTarget lockTarget);
    }
}
