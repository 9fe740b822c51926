/*
 * Runs the map zoom slider and its step buttons. Initialization sets the range and the starting
 * value, then forwards every slider change through OnChangeZoom. The buttons only nudge the
 * slider, which clamps the value to its range and raises onValueChanged, so button presses also
 * reach OnChangeZoom. The starting value is set before the listener is attached, so it raises no
 * event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Map.FullScreen.Views
{
    public class FullScreenMapZoomView : MonoBehaviour
    {
        public const float ZoomStep = 0.25f;

        [SerializeField]
        private Button _buttonZoomIn;
        [SerializeField]
        private Button _buttonZoomOut;
        [SerializeField]
        private Slider _sliderZoom;

        public void Initialization(float minZoom, float maxZoom, float valueZoom)
        {
            _sliderZoom.minValue = minZoom;
            _sliderZoom.maxValue = maxZoom;
            _sliderZoom.value = valueZoom;
            _sliderZoom.onValueChanged.AddListener((float value) => OnChangeZoom.Invoke(value));
            _buttonZoomIn.onClick.AddListener(OnZoomIn);
            _buttonZoomOut.onClick.AddListener(OnZoomOut);
        }

        private void OnZoomOut()
        {
            // For example, 1.1 − 0.25 is clamped by the slider to a minimum of 1.
            _sliderZoom.value -= ZoomStep;
        }

        private void OnZoomIn()
        {
            _sliderZoom.value += ZoomStep;
        }

        private void OnDestroy()
        {
            if (_buttonZoomIn != null)
            {
                _buttonZoomIn.onClick.RemoveAllListeners();
            }
            if (_buttonZoomOut != null)
            {
                _buttonZoomOut.onClick.RemoveAllListeners();
            }
            // Removes the subscribers to OnChangeZoom when the view is destroyed.
            OnChangeZoom = null;
        }

        public event Action<float> OnChangeZoom;
    }
}
