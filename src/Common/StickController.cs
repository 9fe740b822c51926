/*
 * A virtual joystick that turns a drag into the cross-platform "Horizontal" and "Vertical" axes
 * and moves the knob to match. The axes are the drag's offset from the press point, divided by the
 * radius and capped at length 1. Releasing the pointer recentres the knob and zeroes both axes.
 * Two presses less than 0.3 s apart report true to the double-tap action, and the next press after
 * that reports false.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Common
{
    public class StickController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        private const float DoubleTapTime = 0.3f;
        private const string HorizontalAxisName = "Horizontal";
        private const string VerticalAxisName = "Vertical";

        [SerializeField] private RectTransform _stick;
        [SerializeField] private float _radius = 100f;

        private Action<bool> _onDoubleTap;
        private Vector2 _startPosition;
        /// <summary>
        /// Starting at minus the window means a first press at Time.time 0 is not taken as a double
        /// tap, since 0 - (-0.3) = 0.3 is not under 0.3.
        /// </summary>
        private float _lastTapTime = -DoubleTapTime;
        private bool _isDoubleTapped;

        public void SetOnDoubleTapAction(Action<bool> onDoubleTap)
        {
            _onDoubleTap = onDoubleTap;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _startPosition = eventData.position;

            // Once a double tap is on, the next press turns it off, however long after it comes.
            if (_isDoubleTapped)
            {
                _isDoubleTapped = false;
                _onDoubleTap?.Invoke(false);
            }
            else if (Time.time - _lastTapTime < DoubleTapTime)
            {
                _isDoubleTapped = true;
                _onDoubleTap?.Invoke(true);
            }

            _lastTapTime = Time.time;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Example: with a radius of 100, a drag of 150 px to the right gives (1.5, 0), which
            // is normalized to (1, 0), so the knob sits at 100.
            Vector2 axis = (eventData.position - _startPosition) / _radius;
            if (axis.magnitude > 1f)
            {
                axis = axis.normalized;
            }

            _stick.anchoredPosition = axis * _radius;
            CrossPlatformInputManager.SetAxis(HorizontalAxisName, axis.x);
            CrossPlatformInputManager.SetAxis(VerticalAxisName, axis.y);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _stick.anchoredPosition = Vector2.zero;
            CrossPlatformInputManager.SetAxis(HorizontalAxisName, 0f);
            CrossPlatformInputManager.SetAxis(VerticalAxisName, 0f);
        }
    }
}
