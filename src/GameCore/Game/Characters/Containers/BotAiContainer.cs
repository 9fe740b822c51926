/*
 * Holds a bot's AI state: its target character, target position, lock target and raycast timing.
 * It broadcasts state changes and one-off actions such as stop, raycast and airdrop to listeners.
 * The target setters raise their events only on a real change, while RaiseEvents re-sends the
 * current targets every time it is called.
 */
using System;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers {
  public class BotAiContainer : IBotAIContainer {
    public ICharacter TargetCharacter { get; private set; }
    public ILockTarget LockTarget { get; private set; }
    public Vector3? TargetPosition { get; private set; }
    public float RaycastCooldown { get; private set; }
    public float LockTargetDispersion { get; private set; }
    public bool CanForceSetPostion { get; private set; } = true;

    public event Action<ICharacter> OnChangeTargetCharacter;
    public event Action<Vector3> OnChangeTargetPosition;
    public event Action OnRaycast;
    public event Action<float> OnStop;
    public event Action<Vector3> OnAirdrop;
    
    
    public BotAiContainer() {
      // Each instance draws its own cooldown between 0.9 and 1.3, so separate bots usually get
      // different values.
      RaycastCooldown = UnityEngine.Random.Range(0.9f, 1.3f);
    }

    public void SetTargetCharacter(ICharacter character) {
      if (TargetCharacter != character) {
        TargetCharacter = character;
        OnChangeTargetCharacter?.Invoke(character);
      }
    }

    public void SetTargetPosition(Vector3? position) {
      if (TargetPosition != position) {
        TargetPosition = position;
        // A null position is sent as Vector3.zero, so listeners cannot tell a cleared target from
        // a target at the origin. Read TargetPosition to tell them apart.
        OnChangeTargetPosition?.Invoke(position ?? Vector3.zero);
      }
    }

    public void SetLockTarget(ILockTarget lockTarget) {
      // The lock target, dispersion, cooldown and force-position flag change silently, with no
      // event.
      LockTarget = lockTarget;
    }

    public void SetLockTargetDispersion(float dispersion) {
      LockTargetDispersion = dispersion;
    }

    public void SetRaycastCooldown(float raycastCooldown) {
      RaycastCooldown = raycastCooldown;
    }
    
    public void SetCanForceSetPostion(bool canSetForcePosition) {
      CanForceSetPostion = canSetForcePosition;
    }

    public void RaiseOnStopEvent(float stopTime) {
      OnStop?.Invoke(stopTime);
    }
    
    public void RaiseOnRaycastEvent() {
      OnRaycast?.Invoke();
    }

    public void RaiseOnAirdropEvent(Vector3 position) {
      OnAirdrop?.Invoke(position);
    }
    
    public void RaiseEvents() {
      OnChangeTargetCharacter?.Invoke(TargetCharacter);
      // Uses the same null-to-zero mapping as SetTargetPosition.
      OnChangeTargetPosition?.Invoke(TargetPosition ?? Vector3.zero);
    }

    public void Dispose() {
      OnChangeTargetCharacter = null;
      OnChangeTargetPosition = null;
      OnRaycast = null;
      OnStop = null;
    }
  }
}
