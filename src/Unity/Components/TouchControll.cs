/*
 * Turns drags on this UI element into the "Mouse X" and "Mouse Y" cross-platform axes. Drag deltas
 * are summed, then published and cleared once each Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Unity.Components
{
    public class TouchControll : MonoBehaviour, IDragHandler
    {
        private const string AimHorizontalAxisName = "Mouse X";
        private const string AimVerticalAxisName = "Mouse Y";

        private Vector2 _delta;

        public void OnDrag(PointerEventData eventData)
        {
            _delta += eventData.delta;
        }

        private void Update()
        {
            CrossPlatformInputManager.SetAxis(AimHorizontalAxisName, _delta.x);
            CrossPlatformInputManager.SetAxis(AimVerticalAxisName, _delta.y);
            // Clearing means the axes read zero on frames with no drag, while several drag events
            // in one frame add up.
            _delta = Vector2.zero;
        }
    }
}
