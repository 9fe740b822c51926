using System;
using General.Enums;
using UnityEngine.EventSystems;

namespace General.Interfaces
{
    /// <summary>
    /// Updatable; takes Unity drag events through OnBeginDrag, OnDrag and OnEndDrag with their
    /// PointerEventData.
    /// </summary>
    public interface IDragEntity : IUpdatable
    {
        void SetMoveState(EDragEntityMoveState moveState);
        void SetItemsCount(int count);
        void SetOnDraggingItemThrown(Action onItemThrown);
        void OnBeginDrag(PointerEventData eventData);
        void OnDrag(PointerEventData eventData);
        void OnEndDrag(PointerEventData eventData);
    }
}
