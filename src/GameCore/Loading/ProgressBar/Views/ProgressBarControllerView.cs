/*
 * Shows loading progress on a filled Image in response to binder events: StartLoading empties the
 * bar and SetProgressValue moves it toward the sent value.
 */
using GameCore.Loading.ProgressBar.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using General.Interfaces;

namespace GameCore.Loading.ProgressBar.Views
{
    public class ProgressBarControllerView : MonoBehaviour, IView<EProgressBarLogicUnit>
    {
        [SerializeField] private Image _progressBarImage = default;
        
        private const float LerpSmoothing = 5f;

        private IBinder<EProgressBarLogicUnit> _binder;
        private float _targetProgressValue;
        private bool _isLoading;

        public void BinderInitialize(IBinder<EProgressBarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EProgressBarLogicUnit.SetProgressValue, SetProgressValue);
            _binder.AddListenerObject(EProgressBarLogicUnit.StartLoading, StartLoading);
        }

        private void StartLoading(object someObject)
        {
            _progressBarImage.fillAmount = 0f;
            _isLoading = true;
        }

        private void SetProgressValue(object someObject)
        {
            // The payload must be a boxed float or this unboxing cast throws.
            _targetProgressValue = (float)someObject;
            // Each event moves the fill only part of the way. For example, from 0 toward 0.5 with
            // a 0.02 s frame, t = 0.1 and the fill becomes 0.05. Mathf.Lerp clamps t to 1 on long
            // frames.
            _progressBarImage.fillAmount = Mathf.Lerp(_progressBarImage.fillAmount, _targetProgressValue, Time.deltaTime * LerpSmoothing);
        }

        public void OnDestroy()
        {
            // Null-conditional because OnDestroy can run without BinderInitialize having been
            // called.
            _binder?.Dispose();
        }
    }
}
