/*
 * Drives a third-person camera rig from binder commands keyed by ECameraLogicUnit: pitch through a
 * TransformRotator, orbit distance and side and up offsets, field of view and near plane. Commands
 * only store targets. While late update is enabled, LateUpdate places the rig on an orbit built
 * from the current offsets and eases field of view and offsets toward their targets. It also pulls
 * the rig in front of any obstacle between the parent and the camera, and offsets stop easing on
 * frames where an obstacle was hit. SetCameraParent reparents Camera.main under the given
 * transform.
 */
using General;
using General.Interfaces;
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
    public class ThirdPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
    {
        private const float FieldOfViewChangeSpeed = 8f;
        private const float IgnoredRayCameraMagnitude = 0.15f;
        /// <summary>
        /// Local shift added after an obstacle hit, scaled by how close to the parent the hit was.
        /// </summary>
        private readonly Vector3 OffsetCollisionCamera = new Vector3(0.5f, 0.5f);
        
        private int _layerToIgnore;
        private bool _activeLateUpdate;
        private float _targetCameraFieldOfView;

        private Vector3 _targetCameraOffsets;
        private Vector3 _currentCameraOffsets;
        private Transform _cameraParent;
        private TransformRotator _transformRotator;
        private IBinder<ECameraLogicUnit> _binder;

        private void Awake()
        {
            _transformRotator = new TransformRotator(transform, -Vector3.right, true);
            _targetCameraFieldOfView = Camera.main.fieldOfView;
            // Bit mask of every layer except Player and Invisible Obstacle, so the obstruction ray
            // passes through those two.
            _layerToIgnore = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Invisible Obstacle")));
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector2(ECameraLogicUnit.SetCameraAngleClamp, SetCameraAngleClamp);
            _binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
            _binder.AddListenerVector3(ECameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector3(ECameraLogicUnit.SetCameraOffsets, SetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(ECameraLogicUnit.GetCameraOffsetsFromView, GetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(ECameraLogicUnit.SetNearCamera, SetNearCamera);
        }

        private void SetCameraParent(object someObject)
        {
            _cameraParent = (Transform)someObject;
            Camera.main.transform.SetParent(_cameraParent);
        }
        
        private void SetFovParams(Vector2 vector)
        {
            // Only x is used, as the target field of view; y is ignored.
            _targetCameraFieldOfView = vector.x;
        }

        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool)someObject;
            if (_activeLateUpdate)
            {
                // Enabling resets the pitch limits to the controller's bounds, overriding any
                // earlier SetCameraAngleClamp, and resyncs the rotator with the current angles.
                _transformRotator.SetClamp(AvatarCameraController.MinYAngle, AvatarCameraController.MaxYAngle);
                _transformRotator.UpdateAngles();
            }
        }

        private void SetCameraOffsets(Vector3 offsets)
        {
            _targetCameraOffsets = offsets;
        }
        
        private void SetAimDirection(Vector2 direction)
        {
            transform.localRotation = _transformRotator.Rotate(direction.y); 
        }

        private void SetRotation(Vector3 eulerAngles)
        {
            transform.rotation = Quaternion.Euler(eulerAngles);
            // Resyncs the rotator so that later SetAimDirection calls continue from the newly set
            // angles.
            _transformRotator.UpdateAngles();
        }

        private void GetCameraOffsets(object someObject)
        {
            // Answers on the same key with the target offsets, not the eased current ones.
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView, _targetCameraOffsets);
        }

        private void SetCameraAngleClamp(Vector2 vector)
        {
            _transformRotator.SetClamp(vector.x, vector.y);
            _transformRotator.UpdateAngles();
        }

        private void SetNearCamera(object someObject)
        {
            var nearValue = (float)someObject;
            Camera.main.nearClipPlane = nearValue;
        }

        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                // Lerp factor per frame: at 60 fps it is about 0.133, so each frame closes roughly
                // 13% of the remaining gap.
                var timePerFrame = Time.deltaTime * FieldOfViewChangeSpeed;

                transform.localPosition = GetLocalPosition();

                if (Camera.main.fieldOfView != _targetCameraFieldOfView)
                {
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, timePerFrame);
                }
                
                // The collision check runs after the orbit position was written and may move the
                // rig again; offsets only advance on frames without an obstacle.
                if (!CheckСollisionСamera(transform) && _targetCameraOffsets != _currentCameraOffsets)
                {
                    _currentCameraOffsets = Vector3.Lerp(_currentCameraOffsets, _targetCameraOffsets, timePerFrame);
                    
                    // Snaps within 0.001 so the inequality check above stops the lerp from chasing
                    // tiny remainders.
                    if (_targetCameraOffsets.AlmostEquals(_currentCameraOffsets, 0.001f))
                    {
                        _currentCameraOffsets = _targetCameraOffsets;
                    }
                }
            }
        }

        private Vector3 GetLocalPosition()
        {
            var rotationXInRadians = Mathf.Deg2Rad * transform.localEulerAngles.x;
            var rotationYInRadians = Mathf.Deg2Rad * transform.localEulerAngles.y;

            // |z| is the orbit distance, x the pitch and y the yaw. Example: |z| = 4, pitch 30 and
            // yaw 0 give localY = 2 and localZ ≈ -3.46, and then the x and y offsets are added.
            var localX = -Mathf.Abs(_currentCameraOffsets.z) * Mathf.Sin(rotationYInRadians) * Mathf.Cos(rotationXInRadians);
            var localY = Mathf.Abs(_currentCameraOffsets.z) * (Mathf.Sin(rotationXInRadians));
            var localZ = -Mathf.Abs(_currentCameraOffsets.z) * (Mathf.Cos(rotationYInRadians) * Mathf.Cos(rotationXInRadians));

            var position = new Vector3(localX + _currentCameraOffsets.x, localY + _currentCameraOffsets.y, localZ);

            return position;
        }

        private bool CheckСollisionСamera(Transform transform)
        {
            if (transform.parent == null)
            {
                return false;
            }
                
            Vector3 characterPosition = transform.parent.position;
            Vector3 rayDirection = transform.position - characterPosition;
            // The ray starts 15% of the way from the parent toward the camera and runs 85% of the
            // distance, so it ends at the camera. Example: a camera 4 units away gives a start 0.6
            // out and a length of 3.4.
            Ray ray = new Ray(characterPosition + rayDirection * IgnoredRayCameraMagnitude, rayDirection);
            float distance = rayDirection.magnitude * 0.85f;

            if (Physics.Raycast(ray, out var hit, distance, _layerToIgnore))
            {
                transform.position = hit.point;
                // Closer hits shift more: a hit at 1.7 of 3.4 gives 0.5, which adds (0.25, 0.25,
                // 0) to the local position.
                float coefficientCloserToCharacter = 1 - hit.distance / distance;
                var localPosition = transform.localPosition + OffsetCollisionCamera * coefficientCloserToCharacter;
                transform.localPosition = localPosition;
                return true;
            }

            return false;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
