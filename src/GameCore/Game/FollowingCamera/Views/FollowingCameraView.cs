/*
 * Applies the camera controller's binder events to this object. Position and rotation set its
 * transform, and the field of view is set on the scene's main camera. The binder is disposed when
 * the object is destroyed.
 */
using GameCore.Game.FollowingCamera.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.FollowingCamera.Views
{
    public class FollowingCameraView : MonoBehaviour, IView<EFollowingCamera>
    {
        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EFollowingCamera.SetPosition, SetPosition);
            // Rotation and field of view arrive as object and are unboxed below. The payloads must
            // be exactly Quaternion and float, or the cast throws InvalidCastException.
            _binder.AddListenerObject(EFollowingCamera.SetRotation, SetRotation);
            _binder.AddListenerObject(EFollowingCamera.SetFieldOfView, SetFieldOfView);
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void SetRotation(object someObject)
        {
            var rotation = (Quaternion)someObject;
            transform.rotation = rotation;
        }
        
        private void SetFieldOfView(object someObject)
        {
            // This sets the field of view on Camera.main, not on a camera attached to this object.
            Camera.main.fieldOfView = (float)someObject;
        }
        
        /// <summary>
        /// The null-conditional covers the case where the object is destroyed before
        /// BinderInitialize ran.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
