using GameCore.Game.Landing.Airplane.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Views
{
    /// <summary>
    /// Flies the airplane object in a straight line from a start point toward an end point at a
    /// fixed speed, sending its position to the controller every frame. A fixed time after the
    /// computed arrival, it asks for its sound source to be returned and destroys itself. It
    /// answers camera-mount and jump-point queries from serialized transforms, sets up the borrowed
    /// sound source as a looping 3D sound with a custom falloff, and reports entering and leaving a
    /// trigger named SpawnPointsAirplane. SetStartPosition must arrive before StartMoving.
    /// </summary>
    public class AirplaneControllerView : MonoBehaviour, IView<EAirplaneControllerLogicUnit>
    {
        private const float MoveSpeed = 15.0f;
        private const float TimeToDestroyAfterDestination = 5.0f;

        [SerializeField]
        private Transform _cameraPosition;
        
        [SerializeField]
        private Transform _jumpPosition;

        private Camera _camera;
        
        /// <summary>
        /// Written by SetStartPosition and read by StartMoving to place the object and aim it.
        /// </summary>
        private Vector3 _startPosition;
        /// <summary>
        /// Time spent moving so far; it is not reset.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Total flight time before self-destruction, set by StartMoving.
        /// </summary>
        private float _timeToDestroy;
        private bool _isMoving;

        private AudioSource _audioSource;
        
        private IBinder<EAirplaneControllerLogicUnit> _binder;

        public AirplaneControllerView()
        {

        }

        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetStartPosition, SetStartPosition);
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.StartMoving, StartMoving);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.SetAudioSource, SetAudioSource);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetCameraParent,GetCameraParent);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetJumpPoint, GetJumpPoint);
        }

        /// <summary>
        /// Устанавливает начальную позицию самолета
        /// </summary>
        /// <param name="position">позиция</param>
        private void SetStartPosition(Vector3 position)
        {
            _startPosition = position;
        }

        /// <summary>
        /// Устанавливает источник звука
        /// </summary>
        /// <param name="someObject">Источник звука</param>
        private void SetAudioSource(object someObject)
        {
            _audioSource = (AudioSource) someObject;
            // Parenting the source to the airplane makes the sound follow it as it moves.
            _audioSource.transform.SetParent(transform);
            _audioSource.transform.position = transform.position;
            
            _audioSource.loop = true;
            // Full 3D blend with Doppler off, so the plane's speed does not shift the pitch.
            _audioSource.spatialBlend = 1;
            _audioSource.dopplerLevel = 0;
            _audioSource.Play();

            AnimationCurve curve = CreateCurveForAudioRolloff();

            _audioSource.rolloffMode = AudioRolloffMode.Custom;
            _audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, curve);
        }

        /// <summary>
        /// Выдает кривую для звука, для установки ее у AudioSource
        /// </summary>
        private AnimationCurve CreateCurveForAudioRolloff()
        {
            // The volume factor falls from 1 at the first key to 0 at the last one, passing 0.4,
            // 0.222 and 0.054.
            var keyframes = new[] {new Keyframe(0, 1), new Keyframe(60, 0.4f), new Keyframe(100, 0.222f), new Keyframe(200, 0.054f), new Keyframe(250, 0)};
            var curve = new AnimationCurve(keyframes);

            return curve;
        }

        /// <summary>
        /// Начинает движение самолета
        /// </summary>
        /// <param name="endPosition">Конечная позиция</param>
        private void StartMoving(Vector3 endPosition)
        {
            var endDirection = endPosition - _startPosition;
            var magNumber = endDirection.magnitude;

            // Start and end must differ; otherwise the magnitude is zero and the division gives no
            // usable direction.
            var newForward = endDirection / magNumber;
            
            transform.position = _startPosition;
            transform.forward = newForward;

            // For example, a distance of 300 gives 300 / 15 = 20 seconds plus 5, for 25 seconds in
            // all; the plane keeps flying past the end point during the last 5.
            _timeToDestroy = magNumber / MoveSpeed + TimeToDestroyAfterDestination;
            _isMoving = true;
        }
        
        /// <summary>
        /// Возвращает позицию, куда будет привязана камера
        /// </summary>
        /// <param name="someObject">Не используется</param>
        private void GetCameraParent(object someObject)
        {
            // Replies on the same key with the serialized mount transform, which the controller
            // then stores.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetCameraParent, _cameraPosition);
        }
        
        /// <summary>
        /// Возвращает позицию, куда будет перемещен игрок при наступлении аирдропа
        /// </summary>
        /// <param name="someObject">Не используется</param>
        private void GetJumpPoint(object someObject)
        {
            // A snapshot of the jump transform's world position and rotation at the moment of the
            // query.
            SpawnPointInfo info = new SpawnPointInfo(_jumpPosition.position,_jumpPosition.rotation,"airplane_jump_point");
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetJumpPoint, info);
        }

        private void Update()
        {
            if (_isMoving)
            {
                if (_timer < _timeToDestroy)
                {
                    // Moves along the forward direction set in StartMoving at 15 units per second,
                    // and reports every step to the controller.
                    transform.position += transform.forward * Time.deltaTime * MoveSpeed;
                    _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetPositionFromView, transform.position);
                    
                    _timer += Time.deltaTime;
                }
                else
                {
                    // The flag is cleared, the sound source handed back, and only then is the
                    // object destroyed.
                    _isMoving = false;
                    _binder.InvokeEvent(EAirplaneControllerLogicUnit.ReturnAudioSource, null);
                    Destroy(gameObject);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // The match is on the other object's name only; entering sends true.
            if (other.gameObject.name == "SpawnPointsAirplane") // Тут имя префаба зоны для аирдропа, когда он в небе
            {
                _binder.InvokeEvent(EAirplaneControllerLogicUnit.JumpAreaChanged, (object) true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == "SpawnPointsAirplane")  // Тут имя префаба зоны для аирдропа, когда он в небе
            {
                // Leaving the same named trigger sends false, so OnJumpArea sees a matching pair.
                _binder.InvokeEvent(EAirplaneControllerLogicUnit.JumpAreaChanged, (object) false);
            }
        }

        public void OnDestroy()
        {
            // The binder is disposed when the object is destroyed, including the self-destruction
            // in Update.
            _binder?.Dispose();
        }
    }
}
