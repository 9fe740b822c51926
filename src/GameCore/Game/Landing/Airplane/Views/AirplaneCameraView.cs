using GameCore.Game.Landing.Airplane.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Views
{
    /// <summary>
    /// Camera side of the airplane phase. It rotates its own transform from aim input with yaw
    /// accumulated and pitch clamped, reparents the main camera, sets the near clip plane, and
    /// answers rotation queries. While the LateUpdate state is on, it keeps the object 40 units
    /// behind its own facing direction, relative to its parent, so it orbits the parent's origin as
    /// it turns. All commands arrive through the listeners registered in BinderInitialize.
    /// </summary>
    public class AirplaneCameraView : MonoBehaviour,IView<EAirplaneCameraLogicUnit>
    {
        private const float MinYAngle = -80.0f;
        private const float MaxYAngle = 80.0f;

        /// <summary>
        /// Orbit radius; only its absolute value is used in LateUpdate.
        /// </summary>
        private const float OffsetZ = -40.0f;

        private IBinder<EAirplaneCameraLogicUnit> _binder;
        
        /// <summary>
        /// Holds yaw accumulated over every aim call; Awake starts it at identity.
        /// </summary>
        private Quaternion _rotationX;
        /// <summary>
        /// Rebuilt on each aim call from the total pitch rather than accumulated.
        /// </summary>
        private Quaternion _rotationY;

        /// <summary>
        /// Total pitch in degrees, kept within MinYAngle..MaxYAngle.
        /// </summary>
        private float _angleY;

        private bool _activeLateUpdate;

        public AirplaneCameraView()
        {
            
        }

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerVector2(EAirplaneCameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector3(EAirplaneCameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.GetRotationFromView, GetRotationFromView);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetNearCamera, SetNearCamera);
        }

        private void Awake()
        {
            _rotationX = Quaternion.Euler(Vector3.zero);
        }

        /// <summary>
        /// Устанавливает направление прицела
        /// </summary>
        /// <param name="direction">Смещение мыши по осям X Y</param>
        private void SetAimDirection(Vector2 direction)
        {
            // Yaw has no limit: each horizontal delta is multiplied onto the previous yaw.
            _rotationX *= Quaternion.AngleAxis(direction.x, Vector3.up);
            _rotationY = Quaternion.AngleAxis(direction.y, -Vector3.right);
            _angleY += direction.y; // общий угол по оси Y

            // For example, a total of 75 plus a delta of 10 gives 85, which is clamped to 80.
            _angleY = Mathf.Clamp(_angleY, MinYAngle, MaxYAngle);

            if (_angleY is >= 360 or <= -360)
                _angleY = 0;

            // The pitch built from this call's delta is overwritten: x is set to minus the total
            // pitch and z to 0, so the result is the absolute pitch, for example total 30 gives x
            // = -30.
            var rotationParentObjectY = _rotationY.eulerAngles;
            rotationParentObjectY.x = -_angleY;
            rotationParentObjectY.z = 0;
            _rotationY.eulerAngles = rotationParentObjectY;

            // Yaw is applied first, so pitch turns about the right axis after yaw has been
            // applied.
            transform.localRotation = _rotationX * _rotationY;
        }

        /// <summary>
        /// Устанавливает вращение камеры, по углам Эллера
        /// </summary>
        /// <param name="rotation">Угол розворота</param>
        private void SetRotation(Vector3 rotation)
        {
            transform.eulerAngles = rotation;
        }

        /// <summary>
        /// Устанавливате главной камере родителя
        /// </summary>
        /// <param name="someObject">Новый родитель</param>
        private void SetCameraParent(object someObject)
        {
            var newParent = (Transform) someObject;
            Camera.main.transform.SetParent(newParent);
        }
        
        /// <summary>
        /// Устанавливает состояние LateUpdate
        /// </summary>
        /// <param name="someObject">Состояние</param>
        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool) someObject;

            // Turning the state off stops the orbit and puts the object back at its parent's
            // origin.
            if (!_activeLateUpdate)
                transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Возвращает углы Эйлера камеры
        /// </summary>
        /// <param name="someObject">Не используется</param>
        private void GetRotationFromView(object someObject)
        {
            // The reply goes out on the same key the request came in on and carries world-space
            // Euler angles, not local ones.
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.GetRotationFromView, transform.eulerAngles);
        }

        /// <summary>
        /// Устанавливает близлежащая плоскость камере
        /// </summary>
        /// <param name="someObject">Расстояние</param>
        private void SetNearCamera(object someObject)
        {
            var distance = (float) someObject;

            Camera.main.nearClipPlane = distance;
        }
        
        /// <summary>
        /// Отвечает за доворот камеры в правильное положение, когда она двигается при прицеливании
        /// </summary>
        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                // Local Euler angles are converted to radians for the trigonometry below.
                float xValue = Mathf.Deg2Rad * transform.localEulerAngles.x;
                float yValue = Mathf.Deg2Rad * transform.localEulerAngles.y;
            
                // Together these place the object at minus 40 times its own local forward
                // direction. For example, angles (0,0) give (0,0,-40), and yaw 90 gives (-40,0,0),
                // so it keeps facing the parent's origin.
                var x = -Mathf.Abs(OffsetZ) * Mathf.Sin(yValue) * Mathf.Cos(xValue);
                var y = Mathf.Abs(OffsetZ) * Mathf.Sin(xValue);
                var z = -Mathf.Abs(OffsetZ) * (Mathf.Cos(yValue) * Mathf.Cos(xValue));
                
                transform.localPosition = new Vector3(x, y, z);
            }

        }

        public void OnDestroy()
        {
            // The binder is disposed when the object is destroyed; the null check covers a view
            // that was never bound.
            _binder?.Dispose();
        }
    }
}
