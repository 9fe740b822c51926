/*
 * Forwards animation requests to the avatar view as binder events and, on every update, eases the
 * look point and move direction it sends toward the character model's current values.
 * BinderInitialize must be called before any other method, because each one sends through the
 * binder.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Interfaces;
using General.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Controllers
{
    public class AvatarAnimationController : IAvatarAnimationController
    {
        private const float LerpSpeed = 10f;

        private readonly ICharacterModel _characterModel;

        private IBinder<EAvatarAnimationLogicUnit> _binder;
        private bool _updateMoveDirection = true;
        private Vector2 _moveDirection;
        private Vector3 _lookPoint;

        public AvatarAnimationController(ICharacterModel characterModel)
        {
            _characterModel = characterModel;
        }

        public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.OnWeaponChange, null);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }

        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // Animation type and flag travel together as a single event payload.
            KeyValuePair<EAnimationType, bool> parameter = new KeyValuePair<EAnimationType, bool>(animationType, value);

            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetAnimationState, parameter);
        }

        public void SetMoveDirectionUpdateState(bool state)
        {
            _updateMoveDirection = state;
        }

        public void CustomUpdate(float deltaTime)
        {
            // While the character is dead, both smoothed values stay frozen and nothing is sent.
            if (_characterModel.IsLive == false)
            {
                return;
            }

            // Moves a fraction deltaTime × 10 of the remaining gap each call; at 60 fps that is
            // about 0.17, and a delta of 0.1 s or more snaps straight to the target.
            _lookPoint = Vector3.Lerp(_lookPoint, _characterModel.LookPoint, deltaTime * LerpSpeed);
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetLookPoint, _lookPoint);

            // Pausing move direction updates still leaves look point smoothing running.
            if (_updateMoveDirection == false)
            {
                return;
            }

            _moveDirection = Vector2.Lerp(_moveDirection, _characterModel.MoveDirection, deltaTime * LerpSpeed);
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetMoveDirection, _moveDirection);
        }
    }
}
