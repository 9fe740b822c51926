/*
 * Holds a bot AI's targeting state: target character, optional target position, lock target and
 * its dispersion, raycast cooldown and a force-position flag. Events and Raise methods let other
 * parts of the bot signal target changes, raycasts, stops and airdrops.
 */
using System;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Interfaces
{
    public interface IBotAIContainer : IDisposable
    {
        ICharacter TargetCharacter { get; }
        Vector3? TargetPosition { get; }
        ILockTarget LockTarget { get; }
        float RaycastCooldown { get; }
        bool CanForceSetPostion { get; }
        float LockTargetDispersion { get; }
        void SetTargetCharacter(ICharacter character);
        void SetTargetPosition(Vector3? position);
        void SetLockTarget(ILockTarget lockTarget);
        void SetLockTargetDispersion(float dispersion);
        void SetRaycastCooldown(float raycastCooldown);
        void SetCanForceSetPostion(bool canSetForcePosition);
        event Action<ICharacter> OnChangeTargetCharacter;
        event Action<Vector3> OnChangeTargetPosition;
        event Action OnRaycast;
        event Action<float> OnStop;
        event Action<Vector3> OnAirdrop;
        /// <summary>
        /// Each Raise method matches an event by name and payload: OnRaycast, OnStop with a stop
        /// time, and OnAirdrop with a position.
        /// </summary>
        void RaiseOnRaycastEvent();
        void RaiseOnStopEvent(float stopTime);
        void RaiseOnAirdropEvent(Vector3 position);
        void RaiseEvents();
    }
}
