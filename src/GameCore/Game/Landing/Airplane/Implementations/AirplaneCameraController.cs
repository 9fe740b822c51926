/*
 * Forwards camera commands from the landing logic to a bound camera view as binder events, and
 * reads the camera rotation back from that view. GetRotation is a request and reply on one key: it
 * raises GetRotationFromView with a null payload, the view answers on the same key with its Euler
 * angles, and the Vector3 listener registered in BinderInitialize stores them in _rotation, which
 * is then returned. BinderInitialize must run before any other method, because each of them goes
 * through _binder.
 */
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Landing.Airplane.Enums;
using GameCore.Game.Landing.Airplane.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Implementations
{
    public class AirplaneCameraController : IAirplaneCameraController
    {
        /// <summary>
        /// Last rotation the view sent back on GetRotationFromView; it stays at zero until the
        /// first reply.
        /// </summary>
        private Vector3 _rotation;
        
        private IBinder<EAirplaneCameraLogicUnit> _binder;

        public AirplaneCameraController()
        {
            
        }

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerVector3(EAirplaneCameraLogicUnit.GetRotationFromView, rotation => _rotation = rotation);
        }

        public void SetAimDirection(Vector2 direction) =>
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetAimDirection, direction);

        public void SetRotation(Vector3 rotation) =>
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetRotation, rotation);

        public void SetCameraParent(Transform cameraParent) =>
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetCameraParent, cameraParent);

        public void SetNearCamera(float nearCamera) =>
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetNearCamera, (object) nearCamera);

        public void SetLateUpdateState(bool state) =>
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetLateUpdateState, (object) state);

        public Vector3 GetRotation()
        {
            // The returned value is whatever _rotation holds after this call, so it relies on the
            // view's reply setting it during the invoke.
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.GetRotationFromView, null);
            
            return _rotation;
        }
    }
}
