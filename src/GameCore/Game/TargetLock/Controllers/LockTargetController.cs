/*
 * Holds the current lock-on target for one owner player. The view reports a found player through
 * the binder. The controller then builds a LockTarget and hands it to every IHaveLockTarget.
 * ResetTarget drops the lock when the target dies, the owner dies, the target is removed from
 * character storage, or aim input adds up past a threshold. A reset pushes null to the same
 * consumers.
 */
using General.Interfaces;
using System.Collections.Generic;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.TargetLock.Enums;
using GameCore.Game.TargetLock.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.TargetLock.Controllers
{
    public class LockTargetController : ILockTargetController
    {
        private const float MaxTargetDistance = 60;
        private const float FindTargetTimerDelay = 1f;
        private const float MagnitudeForResetTarget = 20f;

        private readonly IPlayer _owner;
        private readonly IEnumerable<IHaveLockTarget> _haveLockTargets;
        private readonly ICharactersStorage _charactersStorage;

        private IBinder<ELockTargetLogicUnit> _binder;
        private IPlayer _targetPlayer;
        private ILockTarget _lockTarget;
        private float _findTargetTimer;

        public LockTargetController(IPlayer owner, IEnumerable<IHaveLockTarget> haveLockTargets, ICharactersStorage charactersStorage)
        {
            _owner = owner;
            _haveLockTargets = haveLockTargets;
            _charactersStorage = charactersStorage;

            // The removed character is compared by reference with the current target, so removing
            // any other character leaves the lock in place.
            _charactersStorage.OnRemoveCharacter += player =>
            {
                if (player == _targetPlayer)
                {
                    ResetTarget();
                }
            };
        }
        
        public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELockTargetLogicUnit.FindedTarget, SetLockTargetFromView);
        }

        public void SetInputAimAxis(Vector2 direction)
        {
            if (_lockTarget != null)
            {
                // Aim movement adds up across calls against the threshold of 20. For example,
                // forty calls at magnitude 0.5 reach 20 and break the lock.
                _lockTarget.UnlockMagniture += Mathf.Abs(direction.magnitude);

                if (_lockTarget.UnlockMagniture >= MagnitudeForResetTarget)
                {
                    ResetTarget();
                }
            }
        }

        public void ResetTarget()
        {
            if (_targetPlayer != null)
            {
                // Unsubscribing here stops a target that is no longer locked from triggering
                // ResetTarget when it dies.
                _targetPlayer.OnDie -= ResetTarget;
                _targetPlayer = null;
            }

            _lockTarget = null;

            foreach (var haveLockTarget in _haveLockTargets)
            {
                haveLockTarget.SetLockTarget(null);
            }
        }

        private void SetLockTargetFromView(object someObject)
        {
            var findedTarget = (IPlayer) someObject;

            // A null payload leaves the current lock and its subscriptions untouched.
            if (findedTarget != null)
            {
                _targetPlayer = findedTarget;
                _targetPlayer.OnDie += ResetTarget;

                _owner.OnDie += ResetTarget;
                
                // LockTarget measures the owner-to-target distance for its prediction, so both
                // characters are passed in.
                _lockTarget = new LockTarget(_owner, _targetPlayer, 0.3f);

                foreach (var haveLockTarget in _haveLockTargets)
                {
                    haveLockTarget.SetLockTarget(_lockTarget);
                }
            }
        }

        public void CustomUpdate(float deltaTime)
        {
        }
    }
}
