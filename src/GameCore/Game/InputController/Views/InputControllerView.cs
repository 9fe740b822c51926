/*
 * Reads Unity UI buttons, the move stick and the cross-platform input axes, and publishes them as
 * `EInputLogicUnit` events through the binder. It also applies cursor-lock commands that come back
 * through the same binder. Clickable buttons raise one event per click. The three shot buttons are
 * polled in `Update` and raise `PressShotButton` on every frame they are held. Move and aim axes
 * are sent every frame, zero vectors included, so receivers see continuous updates rather than
 * changes only.
 */
using Common;
using GameCore.Game.InputController.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.InputController.Views
{
    public class InputControllerView : MonoBehaviour, IView<EInputLogicUnit>
    {
        [SerializeField] private Button _jumpButton = null;
        [SerializeField] private Unity.CustomButton _fistAttackButton = null;
        [SerializeField] private Unity.CustomButton _shotButton = null;
        [SerializeField] private Unity.CustomButton _shotButtonForSniper = null;
        [SerializeField] private Button _actionButton = null;
        [SerializeField] private Button _reloadButton = null;
        [SerializeField] private Button _switchCameraButton = null;
        [SerializeField] private Button _aimButton = null;
        [SerializeField] private Button _inventoryButton = null;
        [SerializeField] private Button _airdropButton = null;
        [SerializeField] private Button _aidKitButton = null;
        [SerializeField] private StickController _moveStickController = null;
        [SerializeField] private Unity.Components.TouchControll _aimTouchControll = null;

        private IBinder<EInputLogicUnit> _binder;

        /// <summary>
        /// Wires UI callbacks to binder events and registers the view's handlers for the
        /// cursor-lock and reset units; all of these use the stored binder.
        /// </summary>
        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            _binder = binder;
            

            _jumpButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressJumpButton, null); });
            _actionButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressActionButton, null); });
            _aimButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressAimButton, null); });
            _switchCameraButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressSwitchCameraButton, null); });
            _inventoryButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressInventoryButton, null); });
            _airdropButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressAirdropButton, null); });
            _reloadButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressReloadButton, null); });
            _aidKitButton.onClick.AddListener(() => { _binder.InvokeEvent(EInputLogicUnit.PressAidKitButton, null); });

            _binder.AddListenerObject(EInputLogicUnit.SetLockCursor, SetLockCursor);
            _binder.AddListenerObject(EInputLogicUnit.ResetControlls, ResetControlls);

            // The stick reports one bool: true publishes the double-tap start unit, false the
            // finish unit.
            _moveStickController.SetOnDoubleTapAction(isDoubleTapped =>
            {
                if (isDoubleTapped)
                {
                    _binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapStart, null);
                }
                else
                {
                    _binder.InvokeEvent(EInputLogicUnit.PressMoveAreaDoubleTapFinish, null);
                }
            });
        }
        
        public InputControllerView()
        {
        }

        /// <summary>
        /// Order each frame: move axis, editor hook, aim axis, then the shot poll.
        /// </summary>
        private void Update()
        {
            UpdateMoveAxis();
            UpdateUnityEditorInput();
            UpdateAimAxis();

            // A held button fires every frame, so any rate limiting of shots is up to the event's
            // subscribers.
            if (_shotButton.IsPressed || _shotButtonForSniper.IsPressed || _fistAttackButton.IsPressed)
            {
                _binder.InvokeEvent(EInputLogicUnit.PressShotButton, null);
            }
        }

        private void UpdateUnityEditorInput()
        {
        }

        private void UpdateMoveAxis()
        {
            // Built from the "Horizontal" and "Vertical" virtual axes of
            // `CrossPlatformInputManager`.
            Vector2 value = new Vector2(
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"),
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical")
            );
            _binder?.InvokeEvent(EInputLogicUnit.UpdateMoveAxis, value);
        }

        private void UpdateAimAxis()
        {
            // Built from the "Mouse X" and "Mouse Y" axes. This value is raw; sensitivity scaling
            // happens in the controller.
            Vector2 value = new Vector2(
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X"),
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y")
            );
            _binder?.InvokeEvent(EInputLogicUnit.UpdateAimAxis, value);
        }

        /// <summary>
        /// The payload must be a boxed bool. True locks and hides the cursor; false confines it to
        /// the window and shows it.
        /// </summary>
        private void SetLockCursor(object someObject)
        {
            bool isLocked = (bool)someObject;
            Cursor.lockState = CursorLockMode.None;

            if (isLocked)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Confined;
                Cursor.visible = true;
            }
        }

        private void ResetControlls(object someObject)
        {
        }

        /// <summary>
        /// Disposes the binder when this view's GameObject is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
