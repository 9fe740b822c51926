/*
 * Declares the updatable target lock controller, which takes 2D aim input and can reset its
 * target.
 */
using General.Interfaces;
using GameCore.Game.TargetLock.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.TargetLock.Interfaces
{
    public interface ILockTargetController : ILogic<ELockTargetLogicUnit>, IUpdatable
    {
        void SetInputAimAxis(Vector2 direction);
        void ResetTarget();
    }
}
