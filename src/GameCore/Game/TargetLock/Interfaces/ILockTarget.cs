/*
 * Declares an updatable lock target with a position, a lerped position and a settable
 * UnlockMagniture.
 */
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.TargetLock.Interfaces
{
    public interface ILockTarget : IUpdatable
    {
        Vector3 Position { get; }
        Vector3 LerpPosition { get; }
        float UnlockMagniture { get; set; }
    }
}
