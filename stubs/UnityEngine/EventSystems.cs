// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer event interfaces and data; no input is read.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>
    /// This stub carries only position and delta; Unity's PointerEventData also holds the button,
    /// press and drag state.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }
}
