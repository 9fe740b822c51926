/*
 * Runs one airplane flight through a bound view. Initialize borrows a sound source from the audio
 * controller, asks the view for its camera mount, sends it the start and end positions to fly
 * between, and hands it the sound. While flying, the view pushes positions that are cached in
 * Position, reports jump-area entry and exit, which is relayed through OnJumpArea, and finally
 * asks for the sound source to be handed back to the audio controller. GetJumpPoint queries the
 * view with the same request-and-reply pattern. BinderInitialize must come before Initialize,
 * since Initialize sends its events through _binder.
 */
using System;
using General.AudioController.Interfaces;
using GameCore.Game.Landing.Airplane.Enums;
using GameCore.Game.Landing.Airplane.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Airplane.Implementations
{
    public class AirplaneController : IAirplaneController
    {
        private const string AirplaneSoundPath = "Airplane";
        
        public event Action<bool> OnJumpArea;

        public Vector3 Position { get; private set; }
        public Vector3 Direction { get; private set; }
        
        public Transform CameraTransformParent { get; private set; }

        public IAirplaneCameraController AirplaneCameraController { get; private set; }

        private readonly IAudioController _audioController;
        
        /// <summary>
        /// Filled only by the reply to the GetJumpPoint request, so it holds the most recent
        /// answer.
        /// </summary>
        private SpawnPointInfo _jumpPoint;
        private IBinder<EAirplaneControllerLogicUnit> _binder;

        private AudioSource _audioSource;

        public AirplaneController(IAudioController audioController)
        {
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.JumpAreaChanged, JumpAreaChanged);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.ReturnAudioSource, ReturnAudioSource);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetJumpPoint,
                o => _jumpPoint = (SpawnPointInfo) o);
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.GetCameraParent,
                o => CameraTransformParent = (Transform) o);
            _binder.AddListenerVector3(EAirplaneControllerLogicUnit.SetPositionFromView,
                p => Position = p);
        }

        public void Initialize(SpawnPointInfo startPoint, SpawnPointInfo endPoint)
        {
            _audioSource = _audioController.GetAudioSource(AirplaneSoundPath, 1.0f);
            
            // The view answers this request on the same key with its camera mount transform, which
            // the listener stores in CameraTransformParent.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetCameraParent, null);
            // The start position must reach the view before StartMoving, because the view computes
            // the flight direction from the start position it stored.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetStartPosition, startPoint.Position);
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.StartMoving, endPoint.Position);
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetAudioSource, _audioSource);
            
            // Computed here from the two points, not read from the view; for example, start
            // (0,0,0) and end (0,0,10) give (0,0,1), while identical points give Vector3.zero.
            Direction = (endPoint.Position - startPoint.Position).normalized;
        }

        public void JumpAreaChanged(object someObject)
        {
            // The cast throws if the payload is not a boxed bool; the view sends true on trigger
            // enter and false on exit.
            bool isJumpArea = (bool) someObject;

            OnJumpArea?.Invoke(isJumpArea);
        }

        public SpawnPointInfo GetJumpPoint()
        {
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetJumpPoint, null);

            return _jumpPoint;
        }

        public void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController) =>
            AirplaneCameraController = airplaneCameraController;

        /// <summary>
        /// The payload is ignored; the source given back is the one borrowed in Initialize.
        /// </summary>
        private void ReturnAudioSource(object someObject)
        {
            _audioController.ReturnAudioSource(_audioSource);
        }
    }
}
