/*
 * Jitters the main camera around its local position for a given time when the binder raises Shake.
 * Shake stores the duration and the starting position. Update offsets the camera by up to
 * ShakeAmount each frame until the time runs out, then puts it back.
 */
using GameCore.Game.CameraShaker.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.CameraShaker.Views
{
    public class CameraShakerView : MonoBehaviour, IView<ECameraShakerLogicUnit>
    {
        private const float ShakeAmount = 0.01f;
        private const float DecreaseFactor = 1f;
        
        private IBinder<ECameraShakerLogicUnit> _binder;
        
        private float _shakeDuration;
        private Vector3 _originalPos;

        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ECameraShakerLogicUnit.Shake,Shake);
        }

        private void Shake(object someObject)
        {
            // The payload must be a boxed float, otherwise the unboxing throws
            // InvalidCastException. Calling Shake again restarts the timer with the new duration.
            float duration = (float)someObject;
            _shakeDuration = duration;
            _originalPos = UnityEngine.Camera.main.transform.localPosition;
        }

        private void Update()
        {
            if (_shakeDuration > 0)
            {
                UnityEngine.Camera.main.transform.localPosition = _originalPos + Random.insideUnitSphere * ShakeAmount;
                // With DecreaseFactor 1 the duration counts down in seconds, so a 0.5 shake lasts
                // about half a second of frames.
                _shakeDuration -= Time.deltaTime * DecreaseFactor;

                if (_shakeDuration <= 0)
                {
                    _shakeDuration = 0f;
                    // Restores the exact stored position, so no jitter is left once the shake
                    // ends.
                    UnityEngine.Camera.main.transform.localPosition = _originalPos;
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
