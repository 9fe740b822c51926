/*
 * Drives one avatar's view through binder events: movement and aim input, jumping, rotation,
 * visibility, collision and flashing. It also keeps the character model in step with the view.
 * Model position changes are pushed to the view through a subscription made in the constructor,
 * while the position, rotation, velocity and look point that the view reports are written back
 * into the model. Jump and run sounds come from the audio controller, are created on first use and
 * play only for the local avatar. Dispose returns those sources and drops the model subscription.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using General.AudioController.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Controllers
{
    public class AvatarController : IAvatarController
    {
        private const float JumpForce = 4.5f;
        private const float MinMoveSpeedForRun = 0.2f;

        private const string JumpSoundPath = "Jump";
        private const string RunSoundPath = "Run";

        /// <summary>
        /// True for the locally controlled avatar; gates the sounds and the writing of view
        /// positions into the model.
        /// </summary>
        private readonly bool _isLocal;
        private readonly ICharacterModel _characterModel;
        private readonly IAudioController _audioController;

        private AudioSource _audioSourceJump;
        private AudioSource _audioSourceRun;
        /// <summary>
        /// When false, move input no longer starts or stops the run sound.
        /// </summary>
        private bool _walkAudioState = true;
        /// <summary>
        /// Whether the run sound is currently meant to be playing, so it is only started or stopped
        /// when this changes.
        /// </summary>
        private bool _state;

        private float _directionCalibration;

        private Action _destroyCallback;
        private ILockTarget _lockTarget;
        private List<Action> _onJumpedCallbacks;
        private IBinder<EAvatarLogicUnit> _binder;

        /// <summary>
        /// Fetched from the audio controller on first access and cached for later plays.
        /// </summary>
        private AudioSource AudioSourceJump
        {
            get
            {
                return _audioSourceJump ?? (_audioSourceJump = _audioController.GetAudioSource(JumpSoundPath, 1f));
            }
        }

        private AudioSource AudioSourceRun
        {
            get
            {
                if (_audioSourceRun == null)
                {
                    _audioSourceRun = _audioController.GetAudioSource(RunSoundPath, 1f);
                    _audioSourceRun.loop = true;
                }

                return _audioSourceRun;
            }
        }

        public AvatarController(ICharacterModel characterModel, IAudioController audioController, bool isLocal)
        {
            _isLocal = isLocal;
            _onJumpedCallbacks = new List<Action>();
            _characterModel = characterModel;
            _audioController = audioController;

            // Model position changes are forwarded to the view; Dispose removes this handler.
            _characterModel.OnChangePosition += SetPosition;
        }

        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;

            // The view reports its own destruction, and the callback set by SetDestroyCallback
            // runs if one is set.
            _binder.AddListenerObject(EAvatarLogicUnit.DestroyByView, o =>
            {
                _destroyCallback?.Invoke();
            });

            _binder.AddListenerObject(EAvatarLogicUnit.Jumped, Jumped);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetLookPoint, _characterModel.SetLookPoint);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPositionFromView, SetPositionFromView);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, _characterModel.SetRotation);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetVelocity, _characterModel.SetVelocity);
        }

        public void SetMoveUpdateState(bool state)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveUpdateState, state);
        }

        /// <summary>
        /// Callbacks queue until the view answers the jump attempt through Jumped; several calls
        /// made before an answer all share that answer.
        /// </summary>
        public void Jump(Action onJumped)
        {
            _onJumpedCallbacks.Add(onJumped);
            _binder.InvokeEvent(EAvatarLogicUnit.TryJump, JumpForce);
        }

        private void Jumped(object someObject)
        {
            // The view's payload says whether the jump happened, and the queued callbacks and the
            // local jump sound run only on true.
            if ((bool)someObject)
            {
                foreach (Action onJumpedCallback in _onJumpedCallbacks)
                {
                    onJumpedCallback?.Invoke();
                }

                if (_isLocal)
                {
                    AudioSourceJump?.Play();
                }
            }

            // The queue is emptied whether or not the jump succeeded, so a failed jump drops its
            // callbacks.
            _onJumpedCallbacks.Clear();
        }

        public void SetDirectionCalibrationValue(float value)
        {
            _directionCalibration = value;
        }

        public void InputMoveAxis(Vector2 direction)
        {
            // Input is scaled to a velocity; for example, direction (1, 0) with MoveSpeed 5 and
            // factor 0.5 sends (2.5, 0).
            float velocity = _characterModel.MoveSpeed * _characterModel.MoveSpeedFactor;

            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveAxisDirection, direction * velocity);

            if (_isLocal && _walkAudioState)
            {
                // The run sound starts once input magnitude exceeds about 0.447, because its
                // square is compared with 0.2; (0.4, 0.4) gives 0.32 and counts as running.
                SetAudioRun(direction.sqrMagnitude > MinMoveSpeedForRun);
            }
        }

        private void SetAudioRun(bool state)
        {
            // Skipping unchanged states keeps Play from restarting the sound on every input call.
            if (_state == state)
            {
                return;
            }

            // The assignment inside the condition stores the new state and branches on it.
            if (_state = state)
            {
                AudioSourceRun.Play();
            }
            else
            {
                AudioSourceRun.Stop();
            }
        }

        public void InputAimAxis(Vector2 direction)
        {
            // While a lock target is set, aim input is not forwarded.
            if (_lockTarget == null)
            {
                _binder.InvokeEvent(EAvatarLogicUnit.SetAimDirection, direction);
            }
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            _lockTarget = lockTarget;
        }

        private void SetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetPosition, position);
        }

        private void SetPositionFromView(Vector3 position)
        {
            // For the local avatar, the view's position is written into the model; every avatar
            // records it as the view position.
            if (_isLocal)
            {
                _characterModel.SetPosition(position, false);
            }

            _characterModel.SetViewPosition(position);
        }

        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EAvatarLogicUnit.SetRotation, rotation);
        }

        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetCollisionState, collisionState);
        }

        public void SetVisible(bool state)
        {
            _characterModel.SetVisible(state);
            _binder.InvokeEvent(EAvatarLogicUnit.SetVisible, state);
        }

        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetFlashing, flashingTime);
        }

        public void SetDestroyCallback(Action destroyCallback)
        {
            _destroyCallback = destroyCallback;
        }

        public void SetWalkAudioState(bool state)
        {
            _walkAudioState = state;
        }

        public void Dispose()
        {
            if (_audioSourceJump != null)
            {
                _audioController?.ReturnAudioSource(_audioSourceJump);
            }

            if (_audioSourceRun != null)
            {
                _audioController?.ReturnAudioSource(_audioSourceRun);
            }

            _onJumpedCallbacks.Clear();
            _characterModel.OnChangePosition -= SetPosition;
        }
    }
}
