/*
 * The camera side of the walking camera. It applies position, absolute rotation and incremental
 * rotation events to its own transform. It answers GetCameraParent and GetDirection by sending
 * back its transform and forward vector as the matching reply events.
 */
using MVC.Interfaces;
using GameCore.Game.WalkingCamera.Enums;
using UnityEngine;

namespace GameCore.Game.WalkingCamera.View
{
    public class WalkingCameraView : MonoBehaviour, IView<EWalkingCameraLogicUnit>
    {
        private IBinder<EWalkingCameraLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EWalkingCameraLogicUnit.GetCameraParent, GetParent);
            _binder.AddListenerObject(EWalkingCameraLogicUnit.GetDirection, GetDirection);
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EWalkingCameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector3(EWalkingCameraLogicUnit.Rotate, Rotate);
        }

        private void SetRotation(object someObject)
        {
            // The payload must be a boxed Quaternion, or the unbox throws.
            var rot = (Quaternion)someObject;
            transform.rotation = rot;
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void GetParent(object someObject)
        {
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetCameraParentFromView, transform);
        }

        private void GetDirection(object someObject)
        {
            _binder.InvokeEvent(EWalkingCameraLogicUnit.GetDirectionFromView, transform.forward);
        }

        private void Rotate(Vector3 rotate)
        {
            // Transform.Rotate reads the vector as Euler angles in degrees, in local space.
            transform.Rotate(rotate);
        }

        public void OnDestroy()
        {
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
