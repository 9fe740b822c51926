/*
 * Handles pointer gestures on one backpack item inside a vertically scrolling list and decides
 * whether a gesture drags the item or scrolls the list. `OnBeginDrag` chooses Drag when the first
 * movement is mostly horizontal and starts on the item, and Scroll otherwise. `CustomUpdate`,
 * which must be called every frame, can turn a nearly still press into Drag after a hold. It also
 * eases the scrollbar toward a target after a quick flick (FreeScroll). A dragged item is moved
 * under the canvas and follows the pointer. On release it goes back to its original parent,
 * position and sibling index, and the thrown callback fires if it was released over the throw-out
 * area.
 */
using General.Enums;
using General.Interfaces;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameCore.Game.Inventory.InventoryWindow.Controllers
{
    public class DragEntityBackpack : IDragEntity
    {
        /// <summary>
        /// To start a drag, the first pointer delta needs at least 1 unit of horizontal movement
        /// and at most 3 of vertical.
        /// </summary>
        private const float DragMinDeltaX = 1f;
        private const float DragMaxDeltaY = 3f;
        /// <summary>
        /// Hold time in seconds after which `CustomUpdate` may promote a gesture to Drag.
        /// </summary>
        private const float DragTimerMaxValue = 0.4f;
        /// <summary>
        /// Divided by the item count. For example, a delta.y of 50 with 10 items changes the
        /// scrollbar by -50 * 0.01 / 10 = -0.05.
        /// </summary>
        private const float ScrollingSensitivity = 0.01f;
        /// <summary>
        /// If the summed vertical scroll delta exceeds this in either direction, a hold no longer
        /// becomes a drag.
        /// </summary>
        private const float ScrollingDeltaValueToActivateDrag = 20f;
        private const float FreeScrollingDeltaToStop = 0.0005f;
        private const float FreeScrollingSpeed = 2f;
        private const float FreeScrollingTargetCoefficient = 0.3f;
        /// <summary>
        /// A scroll gesture that lasts this many seconds or less counts as a flick and continues as
        /// FreeScroll.
        /// </summary>
        private const float TimeToActivateFreeScroll = 0.2f;

        private RectTransform _itemRectTransform;
        private ScrollRect _groupScrollRect;
        private Transform _canvasTransform;
        private RectTransform _throwOutItemAreaRectTransform;
        private Action _onItemThrown = null;
        /// <summary>
        /// Restore data for the item, captured by `InitializeDragParameters` when Drag starts.
        /// </summary>
        private Vector3 _initialPosition;

        private Transform _initialParent;
        private int _initialSiblingIndex;

        /// <summary>
        /// The sum and count of vertical deltas are averaged at release to size the flick.
        /// </summary>
        private float _deltaScrollSumValue = 0f;
        private float _deltaScrollValuesCount = 0f;
        private float _targetFreeScrollValue = 0f;

        private float _scrollTimer = 0f;
        /// <summary>
        /// The scroll timer only runs after `OnBeginDrag` chooses Scroll.
        /// </summary>
        private bool _isScrollTimerInitialized = false;

        private Vector2 _currentPointerPosition;
        private float _timerToActivateDrag = 0f;
        private bool _isTimerToActivateDragInitialized = false;

        private EDragEntityMoveState _currentMoveState;


        private int _itemsCount;

        public DragEntityBackpack(RectTransform itemRectTransform, ScrollRect groupScrollRect, Transform canvasTransform, RectTransform throwOutItemAreaRectTransform)
        {
            _itemRectTransform = itemRectTransform;
            _groupScrollRect = groupScrollRect;
            _canvasTransform = canvasTransform;
            _throwOutItemAreaRectTransform = throwOutItemAreaRectTransform;
            _currentMoveState = EDragEntityMoveState.Stop;
            _isScrollTimerInitialized = false;
            _isTimerToActivateDragInitialized = false;
        }

        public void SetMoveState(EDragEntityMoveState moveState)
        {
            _currentMoveState = moveState;
        }

        public void SetItemsCount(int count)
        {
            _itemsCount = count;
        }

        public void SetOnDraggingItemThrown(Action onItemThrown)
        {
            _onItemThrown = onItemThrown;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            bool dragConditionsMatched = Mathf.Abs(eventData.delta.x) >= DragMinDeltaX && Mathf.Abs(eventData.delta.y) <= DragMaxDeltaY;
            bool isOnItemPressed = GetScreenCoordinates(_itemRectTransform).Contains(eventData.position);

            // The guard against an existing Drag keeps `InitializeDragParameters` from recording
            // the canvas as the initial parent.
            if (dragConditionsMatched && isOnItemPressed && (_currentMoveState != EDragEntityMoveState.Drag))
            {
                InitializeDragParameters();
                _currentMoveState = EDragEntityMoveState.Drag;
            }
            else
            {
                _currentMoveState = EDragEntityMoveState.Scroll;
                _isScrollTimerInitialized = true;
            }

            // The hold timer runs for every gesture, whichever state was chosen.
            _isTimerToActivateDragInitialized = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _currentPointerPosition = eventData.position;

            if (_currentMoveState == EDragEntityMoveState.Drag)
            {
                _itemRectTransform.position = eventData.position;
            }
            else if (_currentMoveState == EDragEntityMoveState.Scroll)
            {
                _deltaScrollSumValue += eventData.delta.y;
                _deltaScrollValuesCount++;
                // Scrolls by moving the scrollbar value directly, scaled down by the item count so
                // longer lists move less per unit of pointer movement.
                _groupScrollRect.verticalScrollbar.value += (-eventData.delta.y * ScrollingSensitivity / _itemsCount);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_currentMoveState == EDragEntityMoveState.Drag)
            {
                // The throw-out check runs before the item is restored, using the release
                // position.
                if (GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
                {
                    _onItemThrown?.Invoke();
                }

                // The item is restored even when thrown; anything beyond that is left to the
                // callback.
                _itemRectTransform.position = _initialPosition;
                _itemRectTransform.SetParent(_initialParent);
                _itemRectTransform.SetSiblingIndex(_initialSiblingIndex);

                _currentMoveState = EDragEntityMoveState.Stop;
            }
            else if (_currentMoveState == EDragEntityMoveState.Scroll)
            {
                // If the scroll lasted longer than 0.2 s, the state is left as Scroll and no free
                // scroll follows.
                if (_scrollTimer <= TimeToActivateFreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.FreeScroll;

                    // Example: deltas summing to 60 over 3 events average 20. With 10 items and a
                    // scrollbar at 0.8, the target is 0.8 - 20 * 0.3 / 10 = 0.2, clamped to the
                    // range 0 to 1.
                    float averageValue = _deltaScrollSumValue / _deltaScrollValuesCount;
                    _targetFreeScrollValue = Mathf.Clamp(_groupScrollRect.verticalScrollbar.value -
                        averageValue * FreeScrollingTargetCoefficient / _itemsCount, 0f, 1f);
                }
            }
            else
            {
                // A release in Stop or FreeScroll ends any free scroll.
                _currentMoveState = EDragEntityMoveState.Stop;
            }

            // Per-gesture accumulators and timers reset at every release, whatever the state was.
            _deltaScrollSumValue = 0f;
            _deltaScrollValuesCount = 0f;
            _scrollTimer = 0f;
            _isScrollTimerInitialized = false;

            _isTimerToActivateDragInitialized = false;
            _timerToActivateDrag = 0f;
        }

        private void InitializeDragParameters()
        {
            _initialPosition = _itemRectTransform.position;
            _initialParent = _itemRectTransform.parent;
            _initialSiblingIndex = _itemRectTransform.GetSiblingIndex();

            // Moved under the canvas while dragging; `OnEndDrag` restores the recorded parent and
            // sibling index.
            _itemRectTransform.SetParent(_canvasTransform);
        }

        /// <summary>
        /// Builds an axis-aligned rect from the bottom-left corner (index 0) and top-right corner
        /// (index 2) returned by `GetWorldCorners`.
        /// </summary>
        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            Vector3[] worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);

            return new Rect(
                        worldCorners[0].x,
                        worldCorners[0].y,
                        worldCorners[2].x - worldCorners[0].x,
                        worldCorners[2].y - worldCorners[0].y);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_isScrollTimerInitialized)
            {
                _scrollTimer += deltaTime;
            }

            if (_isTimerToActivateDragInitialized)
            {
                _timerToActivateDrag += deltaTime;

                // The hold check runs once per gesture: the timer is disabled as soon as it
                // reaches the limit.
                if (_timerToActivateDrag >= DragTimerMaxValue)
                {
                    _isTimerToActivateDragInitialized = false;
                    _timerToActivateDrag = 0f;

                    if ((_currentMoveState == EDragEntityMoveState.Stop) ||
                        (_currentMoveState == EDragEntityMoveState.Scroll))
                    {
                        // A hold becomes a drag only if the list barely scrolled and the last
                        // pointer position from `OnDrag` is still over the item.
                        if (Mathf.Abs(_deltaScrollSumValue) <= ScrollingDeltaValueToActivateDrag)
                        {
                            if (GetScreenCoordinates(_itemRectTransform).Contains(_currentPointerPosition))
                            {
                                InitializeDragParameters();
                                _currentMoveState = EDragEntityMoveState.Drag;
                            }
                        }
                    }
                }
            }

            if (_currentMoveState == EDragEntityMoveState.FreeScroll)
            {
                float previousFrameScrollValue = _groupScrollRect.verticalScrollbar.value;
                // With t = deltaTime * 2, at 60 fps each frame covers about 3.3% of the remaining
                // distance. Free scroll stops once a frame moves the value by 0.0005 or less.
                float lerpedValue = Mathf.Lerp(_groupScrollRect.verticalScrollbar.value, _targetFreeScrollValue, deltaTime * FreeScrollingSpeed);
                _groupScrollRect.verticalScrollbar.value = lerpedValue;

                if ((Mathf.Abs(previousFrameScrollValue - lerpedValue) <= FreeScrollingDeltaToStop) && _currentMoveState == EDragEntityMoveState.FreeScroll)
                {
                    _currentMoveState = EDragEntityMoveState.Stop;
                }
            }
        }
    }
}
