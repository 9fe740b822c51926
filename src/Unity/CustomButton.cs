/*
 * IsPressed is true from pointer down until pointer up, so other code can poll it instead of
 * waiting for a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Unity
{
    public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool IsPressed { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IsPressed = false;
        }
    }
}
