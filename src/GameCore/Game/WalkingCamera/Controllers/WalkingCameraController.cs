/*
 * Runs a drifting camera shot from a spawn point. Play places the view at the point and asks the
 * view for its forward direction. Each CustomUpdate then moves the camera along a ray in that
 * direction and applies a small constant yaw. Play also starts a coroutine that invokes the
 * completion callback after TimeWalking seconds. BinderInitialize must run before Initialize or
 * Play, because both send binder events.
 */
using System;
using System.Collections;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.WalkingCamera.Enums;
using GameCore.Game.WalkingCamera.Interfaces;
using MVC.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.WalkingCamera.Controllers
{
    public class WalkingCameraController : IWalkingCamera
    {
        private const float TimeWalking = 1f;

        private const float RangeStartTime = 25f;
        private const float RangeRotation = 0.02f;
        private const float Speed = 1f;

        private readonly IUnityAPI _unityAPI;

        private bool _isPlaying;
        private float _counterTime;
        private Ray _ray;
        private IPlayer _player;
        
        private Vector3 _rotate;
        private Transform _cameraParentTransform;
        private IBinder<EWalkingCameraLogicUnit> _binder;

        public WalkingCameraController(IUnityAPI unityAPI)
        {
            _unityAPI = unityAPI;

            _ray = new Ray();
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetCameraParent, null);
        }
        
        public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWalkingCameraLogicUnit.GetCameraParentFromView, GetParentFromView);
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.GetDirectionFromView, GetDirectionFromView);
        }

        private void GetDirectionFromView(Vector3 direction)
        {
            _ray.direction = direction;
        }

        private void GetParentFromView(object someObject)
        {
            _cameraParentTransform = someObject as Transform;
        }

        public void Play(SpawnPointInfo pointInfo, Action onComplited)
        {
            // _counterTime is a distance along the ray: the camera starts 0 to 25 units out and
            // advances Speed units per second.
            _counterTime = UnityEngine.Random.Range(0, RangeStartTime);

            // Adds a yaw of up to ±0.02 degrees for each update, applied through the view's
            // Rotate.
            _rotate = Vector3.up * UnityEngine.Random.Range(-RangeRotation, RangeRotation);
            
            // The ray's direction comes from the view's reply to GetDirection, which
            // GetDirectionFromView stores.
            _ray.origin = pointInfo.Position;
            
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, pointInfo.Rotation);
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, pointInfo.Position);
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirection, null);

            _isPlaying = true;
            
            // Stop does not cancel this coroutine, so the callback still fires one second after
            // Play.
            _unityAPI.StartCoroutineDelegate(WaitPause(TimeWalking, onComplited));
        }

        public void Stop()
        {
            _isPlaying = false;
            _binder.InvokeEvent(EWalkingCameraLogicUnit.SetRotation, Quaternion.identity);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_isPlaying)
            {
                _counterTime += deltaTime * Speed;
                // Unity normalizes a Ray's direction, so GetPoint returns origin plus _counterTime
                // units along the view's forward vector.
                var pos = _ray.GetPoint(_counterTime);
                
                _binder.InvokeEvent(EWalkingCameraLogicUnit.SetPosition, pos);
                _binder.InvokeEvent(EWalkingCameraLogicUnit.Rotate, _rotate);
            }
        }

        private IEnumerator WaitPause(float seconds, Action onComplited)
        {
            yield return new WaitForSeconds(seconds);
            onComplited?.Invoke();
        }
    }
}
