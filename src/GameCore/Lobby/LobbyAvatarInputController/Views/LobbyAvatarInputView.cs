/*
 * Turns pointer input on the lobby screen into motion of the current avatar model, and into shot
 * and jump events sent through the binder. The logic side hands in the model GameObject and its
 * weapon cooldown through two binder listeners; the model must be set before any drag or jump
 * reaches this view, because those paths use it without a null check. The EventSystem callbacks
 * only set flags and timers. Update then runs three things each frame from that shared state: the
 * easing back to the front rotation, the hop, and repeated shots while a press is held.
 */
using GameCore.Lobby.LobbyAvatarInputController.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameCore.Lobby.LobbyAvatarInputController.Views
{
    public class LobbyAvatarInputView : MonoBehaviour, IView<ELobbyAvatarInputLogicUnit>, IBeginDragHandler,
    IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Screen area where drags rotate the model and taps make it jump. A press inside it is
        /// never treated as a shot, even if the shot area overlaps it.
        /// </summary>
        [SerializeField] private RectTransform _areaForRotationAndJump;
        [SerializeField] private RectTransform _areaForShot;
        
        /// <summary>
        /// Degrees of yaw per pixel of horizontal drag, so a 100-pixel drag turns the model 50
        /// degrees.
        /// </summary>
        private const float DragRotationSpeed = .5f;
        private const float ReturningBackSpeed = .5f;
        /// <summary>
        /// Tolerance passed to AlmostEquals to decide when the return rotation is close enough to
        /// snap to the rest rotation.
        /// </summary>
        private const float MinDeltaToStopRotation = .3f;
        /// <summary>
        /// Seconds after a jump starts before another jump is accepted.
        /// </summary>
        private const float JumpDelay = 1f;
        /// <summary>
        /// Half of the hop's length: the model rises for this long and falls for this long, 0.6
        /// seconds in all.
        /// </summary>
        private const float JumpHalfTime = .3f;
        
        private GameObject _currentModelObject;
        private float _currentModelWeaponCooldown;
        private bool _isReturningBack;
        private bool _isDragging;
        private bool _isJumping;
        private bool _isShooting;
        private Vector3 _lowerPosition;
        private Vector3 _upperPosition;
        private float _jumpTimer;
        private float _shotTimer;
        private float _lerpCoefficient;
        /// <summary>
        /// A null value means no delay is running; a value counts down in Update and returns to
        /// null at zero or below.
        /// </summary>
        private float? _jumpDelayTimer;
        private float? _shotDelayTimer;
        private float _shotDelayTimerMaxValue;
        private Quaternion _currentRotation;
        private Quaternion _zeroRotation;
        private IBinder<ELobbyAvatarInputLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<ELobbyAvatarInputLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.SetCurrentSkinModel, SetCurrentSkinModel);
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.SetCurrentSkinWeaponCooldown, SetCurrentSkinWeaponCooldown);
        }

        /// <summary>
        /// Resets the new model to identity local rotation and stores that as the rest rotation. It
        /// records the current world position as the ground of the hop and a point 0.75 units above
        /// it as the peak. Only the flags are cleared, so timers from the previous model keep
        /// running.
        /// </summary>
        private void SetCurrentSkinModel(object someObject)
        {
            _currentModelObject = (GameObject) someObject;
            _currentModelObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _zeroRotation = _currentModelObject.transform.localRotation;
            _lowerPosition = _currentModelObject.transform.position;
            _upperPosition = _lowerPosition + Vector3.up * .75f;
            ResetStateValues();
        }
        
        /// <summary>
        /// The same cooldown serves two purposes: it is the interval between repeated shots while
        /// the pointer is held, and it is the lockout started on release.
        /// </summary>
        private void SetCurrentSkinWeaponCooldown(object someObject)
        {
            float cooldown = (float) someObject;
            _currentModelWeaponCooldown = cooldown;
            _shotDelayTimerMaxValue = cooldown;
            
        }

        private void Awake()
        {
            ResetStateValues();
        }

        /// <summary>
        /// Clears only the four state flags; the jump and shot timers keep their values.
        /// </summary>
        private void ResetStateValues()
        {
            _isReturningBack = false;
            _isDragging = false;
            _isJumping = false;
            _isShooting = false;
        }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            // The position must be inside the shot rect and outside the rotation rect, so a press
            // in their overlap counts as rotation or jump input.
            bool isShootArea = !GetScreenCoordinates(_areaForRotationAndJump).Contains(eventData.position)
                               && GetScreenCoordinates(_areaForShot).Contains(eventData.position);
            if (_isDragging || !isShootArea) return;

            _isShooting = true;
            // During the post-release lockout no immediate shot fires. _isShooting is still set,
            // so Update fires once the leftover _shotTimer reaches zero.
            if (_shotDelayTimer.HasValue) return;
            
            _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.ShotFromView);
            _shotTimer = _currentModelWeaponCooldown;
        }

        /// <summary>
        /// Every release clears the hold and starts the shot lockout if none is running, even when
        /// the press was not in the shot area.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            _isShooting = false;
            
            if (!_shotDelayTimer.HasValue)
            {
                _shotDelayTimer = _shotDelayTimerMaxValue;
            }
            
            var isRotationArea = GetScreenCoordinates(_areaForRotationAndJump).Contains(eventData.position);
            // A jump needs a release in the rotation area with no drag in progress, no hop running
            // and no jump delay pending. This limits jumps to one per JumpDelay second.
            if (_isDragging || _isJumping || _jumpDelayTimer.HasValue || !isRotationArea)  return;
            
            _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.JumpFromView);
            
            _jumpDelayTimer = JumpDelay;
            // Starting at -JumpHalfTime lets Update square a coefficient that goes from -1 to 1.
            // For example, at -0.3 seconds the coefficient is 1 (ground), at 0 it is 0 (peak), and
            // at 0.3 it is 1 again.
            _jumpTimer = -JumpHalfTime;
            _isJumping = true;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // The drag starts rotating only if it began inside the rotation area. Drags that start
            // elsewhere are ignored by OnDrag.
            var isRotationArea = GetScreenCoordinates(_areaForRotationAndJump).Contains(eventData.position);
            if (!isRotationArea) return;

            _isDragging = true;
            _isReturningBack = false;
        }
        
        public void OnDrag(PointerEventData eventData)
        {
            if (!_isDragging) return;
            
            // Dragging right (positive delta) gives a negative angle. The yaw is applied to the
            // world rotation, while the return path works in local rotation.
            var rotationValue = - eventData.delta.x * DragRotationSpeed;
            _currentModelObject.transform.rotation *= Quaternion.Euler(0, rotationValue, 0);
        }
        
        /// <summary>
        /// Runs for any drag end and hands the current local rotation to Update, which eases it
        /// back to the rest rotation.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            _isDragging = false;
            _isReturningBack = true;
            _currentRotation = _currentModelObject.transform.localRotation;
        }
        
        /// <summary>
        /// GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
        /// bottom-right. Corners 0 and 2 therefore give the rect's origin and size, and callers
        /// compare that rect directly with pointer positions in screen pixels.
        /// </summary>
        private Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);
            var result = new Rect(
                worldCorners[0].x,
                worldCorners[0].y,
                worldCorners[2].x - worldCorners[0].x,
                worldCorners[2].y - worldCorners[0].y);
            return result;
        }

        private void Update()
        {
            if (_isReturningBack)
            {
                // Each frame moves a fraction, deltaTime × 0.5, of the remaining angle toward
                // rest. The approach slows as the gap shrinks, so the threshold check below is
                // what ends it.
                _currentRotation = Quaternion.Lerp(_currentRotation, _zeroRotation, Time.deltaTime * ReturningBackSpeed);
                _currentModelObject.transform.localRotation = _currentRotation;
                
                var isStopRotation = _currentRotation.AlmostEquals(_zeroRotation, MinDeltaToStopRotation);
                if (isStopRotation)
                {
                    _currentModelObject.transform.localRotation = _zeroRotation;
                    _isReturningBack = false;
                }
            }

            if (_isJumping)
            {
                _jumpTimer += Time.deltaTime;
                _lerpCoefficient = _jumpTimer / JumpHalfTime;
                // The squared coefficient makes the position ease in and out like a parabola. Lerp
                // clamps it to 1, so the last frame lands on the ground even if the timer
                // overshoots.
                _currentModelObject.transform.position = Vector3.Lerp(_upperPosition, _lowerPosition, _lerpCoefficient*_lerpCoefficient);
                
                if (_jumpTimer >= JumpHalfTime)
                {
                    _isJumping = false;
                }
            }

            if (_jumpDelayTimer.HasValue)
            {
                _jumpDelayTimer -= Time.deltaTime;
                if (_jumpDelayTimer <= 0)
                {
                    _jumpDelayTimer = null;
                }
            }
            
            // While the pointer is held, a shot fires each time _shotTimer runs out, and the timer
            // is refilled with the cooldown.
            if (_isShooting)
            {
                _shotTimer -= Time.deltaTime;
                if (_shotTimer <= 0)
                {
                    _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.ShotFromView);
                    _shotTimer = _currentModelWeaponCooldown;
                }
            }
            
            // The lockout started on release expires here; until it does, a new press cannot fire
            // at once.
            if (_shotDelayTimer.HasValue)
            {
                _shotDelayTimer -= Time.deltaTime;
                if (_shotDelayTimer <= 0)
                {
                    _shotDelayTimer = null;
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
