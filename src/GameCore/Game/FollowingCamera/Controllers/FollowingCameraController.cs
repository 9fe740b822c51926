/*
 * Drives a camera to track a Transform through a binder. Follow stores the target and sends a
 * fixed 60-degree field of view. Each CustomUpdate then pushes the target's position and rotation
 * to the view, and Stop clears the target so the updates cease. BinderInitialize must run before
 * Follow or CustomUpdate, because both use the binder.
 */
using GameCore.Game.FollowingCamera.Enums;
using GameCore.Game.FollowingCamera.Interfaces;
using MVC.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.FollowingCamera.Controllers
{
    public class FollowingCameraController : IFollowingCamera, ILogic<EFollowingCamera>, IUpdatable
    {
        private const float CameraFov = 60F;
        
        private Transform _target;
        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
        }

        public void Follow(Transform target)
        {
            _target = target;
            // The field of view is sent once per Follow call, not every frame.
            _binder.InvokeEvent(EFollowingCamera.SetFieldOfView, CameraFov);
        }

        public void Stop()
        {
            _target = null;
        }

        public void CustomUpdate(float deltaTime)
        {
            // Unity's bool conversion is false for both a null target and a destroyed one, so a
            // destroyed target ends tracking without a call to Stop.
            if (_target)
            {
                _binder.InvokeEvent(EFollowingCamera.SetPosition, _target.position);
                _binder.InvokeEvent(EFollowingCamera.SetRotation, _target.rotation);
            }
        }
    }
}
