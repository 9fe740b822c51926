/*
 * Turns camera requests from game code into binder events for the camera view and reads rotation
 * and offsets back from it. Each getter fires a request event and then returns the field that the
 * listener registered in BinderInitialize fills when the view answers. BinderInitialize must
 * therefore run first, and the result is only fresh if the view replies during that call.
 * Field-of-view states map to a fixed pair of FOV and vertical value.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Controllers
{
    public class AvatarCameraController : IAvatarCameraController
    {
        public const float MinYAngle = -30f;
        public const float MaxYAngle = 15f;

        /// <summary>
        /// Field of view per state. SetFovState reads this together with _stateYValues, so a state
        /// must be present in both.
        /// </summary>
        private readonly IDictionary<ECameraFovState, float> _stateFovValue;
        private readonly IDictionary<ECameraFovState, float> _stateYValues;

        private IBinder<ECameraLogicUnit> _binder;
        private ILockTarget _lockTarget;

        private Vector3 _rotation;
        private Vector3 _cameraOffsets;

        public AvatarCameraController()
        {
            _stateFovValue = new Dictionary<ECameraFovState, float>
            {
                { ECameraFovState.Normal, 60f },
                { ECameraFovState.Aiming, 35f },
                { ECameraFovState.Sniper, 15f },
            };

            // Vertical value per state, sent as the y half of the FOV event payload.
            _stateYValues = new Dictionary<ECameraFovState, float>
            {
                { ECameraFovState.Normal, 0f },
                { ECameraFovState.Aiming, -0.05f },
                { ECameraFovState.Sniper, -0.05f },
            };
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;

            // These listeners store the view's replies that GetRotation and GetCameraOffsets
            // return.
            _binder.AddListenerVector3(ECameraLogicUnit.GetRotationFromView, x => { _rotation = x; });
            _binder.AddListenerVector3(ECameraLogicUnit.GetCameraOffsetsFromView, x => { _cameraOffsets = x; });
        }

        public void SetAimDirection(Vector2 direction)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetAimDirection, direction);
        }

        public Vector3 GetRotation()
        {
            // If the view does not reply during this call, the previously stored rotation is
            // returned.
            _binder.InvokeEvent(ECameraLogicUnit.GetRotationFromView, null);
            return _rotation;
        }

        public Vector3 GetCameraOffsets()
        {
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView, null);
            // Follows the same request-and-read pattern as GetRotation.
            return _cameraOffsets;
        }

        public void SetRotation(Vector3 rotation)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetRotation, rotation);
        }

        public void SetFovState(ECameraFovState fovState)
        {
            // Packs the FOV and vertical value into one Vector2; for example, Aiming sends (35,
            // -0.05). A state missing from either dictionary throws KeyNotFoundException.
            _binder.InvokeEvent(ECameraLogicUnit.SetFovParams, new Vector2(_stateFovValue[fovState], _stateYValues[fovState]));
        }

        public void SetCameraParent(Transform cameraParent)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraParent, cameraParent);
        }

        public void SetCameraOffsets(Vector3 offsets)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraOffsets, offsets);
        }

        public void SetCameraAngleClamp(Vector2 angleClamp)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraAngleClamp, angleClamp);
        }

        public void SetNearCamera(float nearCamera)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetNearCamera, nearCamera);
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            _lockTarget = lockTarget;
        }

        public void SetLateUpdateState(bool state)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetLateUpdateState, state);
        }

        public void ShotUp()
        {
            _binder.InvokeEvent(ECameraLogicUnit.ShotUp, null);
        }
    }
}
