/*
 * Turns raw input events arriving through an `IBinder<EInputLogicUnit>` into typed callbacks that
 * game code subscribes to by `EInputEvents`. `BinderInitialize` maps each binder logic unit to an
 * event id and routes it through `InvokeButtonPress` or `InvokeAxisChange`, which fan out to the
 * per-event subscriber lists. The input lock flag is shared state: while set, button and axis
 * events are dropped, but lock-state subscribers are still told about the change. Cursor lock and
 * control reset travel the other way, back out through the binder. `BinderInitialize` must run
 * before `SetCursorLockState` or `ResetControlls`, because both dereference the stored binder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.InputController.Controllers
{
    public class InputController : IInputController
    {
        public const float MultiplyValueAimForEditor = 10f;

        /// <summary>
        /// Notified with the new value on every `SetInputLockState` call.
        /// </summary>
        private readonly IList<Action<bool>> _subscribersLockState;
        /// <summary>
        /// Per-event callback lists are created lazily on the first subscribe for that event and
        /// are never removed individually, only by `UnSubscribeAll`.
        /// </summary>
        private readonly IDictionary<EInputEvents, List<Action>> _subscribersButtons;
        private readonly IDictionary<EInputEvents, List<Action<Vector2>>> _subscribersAxises;

        private IBinder<EInputLogicUnit> _binder;
        /// <summary>
        /// Starts true, but nothing is sent to the binder until `SetCursorLockState` is called.
        /// </summary>
        private bool _lockCursorCurrentState;
        /// <summary>
        /// When true, button and axis events are discarded, not queued, so presses made while
        /// locked are lost.
        /// </summary>
        private bool _lockInputCurrentState;

        public InputController(float aimSensitive = 0.2f)
        {
            Sensetive = aimSensitive;

            _subscribersLockState = new List<Action<bool>>();
            _subscribersButtons = new Dictionary<EInputEvents, List<Action>>();
            _subscribersAxises = new Dictionary<EInputEvents, List<Action<Vector2>>>();

            _lockCursorCurrentState = true;
            _lockInputCurrentState = false;
        }

        public float Sensetive { get; private set; }

        /// <summary>
        /// The object payload the binder supplies for button units is ignored; only the event id is
        /// forwarded.
        /// </summary>
        public void BinderInitialize(IBinder<EInputLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInputLogicUnit.PressJumpButton, o => InvokeButtonPress(EInputEvents.JumpButton));
            _binder.AddListenerObject(EInputLogicUnit.PressShotButton, o => InvokeButtonPress(EInputEvents.ShotButton));
            _binder.AddListenerObject(EInputLogicUnit.PressActionButton, o => InvokeButtonPress(EInputEvents.ActionButton));
            _binder.AddListenerObject(EInputLogicUnit.PressTabButton, o => InvokeButtonPress(EInputEvents.TabButton));
            _binder.AddListenerObject(EInputLogicUnit.PressSwitchCameraButton, o => InvokeButtonPress(EInputEvents.SwitchCameraButton));
            _binder.AddListenerObject(EInputLogicUnit.PressEscapeButton, o => InvokeButtonPress(EInputEvents.EscButton));
            _binder.AddListenerObject(EInputLogicUnit.PressAimButton, o => InvokeButtonPress(EInputEvents.AimButton));
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon1Slot, o => InvokeButtonPress(EInputEvents.Weapon1Slot));
            _binder.AddListenerObject(EInputLogicUnit.PressWeapon2Slot, o => InvokeButtonPress(EInputEvents.Weapon2Slot));
            _binder.AddListenerObject(EInputLogicUnit.PressWeaponDefaultSlot, o => InvokeButtonPress(EInputEvents.WeaponDefaultSlot));
            _binder.AddListenerObject(EInputLogicUnit.PressRemoveWeaponsButton, o => InvokeButtonPress(EInputEvents.RemoveWeaponsButton));
            _binder.AddListenerObject(EInputLogicUnit.PressInventoryButton, o => InvokeButtonPress(EInputEvents.InventoryButton));
            _binder.AddListenerObject(EInputLogicUnit.PressAirdropButton, o => InvokeButtonPress(EInputEvents.AirdropButton));
            _binder.AddListenerObject(EInputLogicUnit.PressReloadButton, o => InvokeButtonPress(EInputEvents.ReloadButton));
            _binder.AddListenerObject(EInputLogicUnit.PressDisconnectButton, o => InvokeButtonPress(EInputEvents.DisconnectButton));
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapStart, o => InvokeButtonPress(EInputEvents.MoveAreaDoubleTapStart));
            _binder.AddListenerObject(EInputLogicUnit.PressMoveAreaDoubleTapFinish, o => InvokeButtonPress(EInputEvents.MoveAreaDoubleTapFinish));
            _binder.AddListenerObject(EInputLogicUnit.PressAidKitButton, o => InvokeButtonPress(EInputEvents.AidKitButton));
            _binder.AddListenerVector2(EInputLogicUnit.UpdateMoveAxis, value => InvokeAxisChange(EInputEvents.MoveAxis, value));
            // `Sensetive` is read when each aim event arrives, so `SetSensetive` affects every
            // later event. With the default 0.2, a raw aim of (5, -2) reaches subscribers as (1,
            // -0.4).
            binder.AddListenerVector2(EInputLogicUnit.UpdateAimAxis,
                value => InvokeAxisChange(EInputEvents.AimAxis, value * Sensetive));
        }

        public void SetCursorLockState(bool isLocked)
        {
            _lockCursorCurrentState = isLocked;
            // The bool is boxed into the binder event, and the view's cursor handler unboxes it.
            _binder.InvokeEvent(EInputLogicUnit.SetLockCursor, _lockCursorCurrentState);
        }

        public void SetInputLockState(bool isLocked)
        {
            _lockInputCurrentState = isLocked;
            // Subscribers are invoked even when the new value equals the old one.
            InvokeChangeLockState(_lockInputCurrentState);
        }

        public void SetSensetive(float sensetive)
        {
            Sensetive = sensetive;
        }

        public void ResetControlls()
        {
            _binder.InvokeEvent(EInputLogicUnit.ResetControlls, null);
        }

        public void SubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            // `List.Contains` uses delegate equality (same method and target), so subscribing the
            // same method group twice keeps one entry.
            if (!_subscribersLockState.Contains(changeLockStateAction))
            {
                _subscribersLockState.Add(changeLockStateAction);
            }
        }

        public void SubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            if (_subscribersButtons.ContainsKey(inputEvent))
            {
                if (!_subscribersButtons[inputEvent].Contains(callback))
                {
                    _subscribersButtons[inputEvent].Add(callback);
                }
            }
            else
            {
                // The first subscriber for an event creates its list.
                _subscribersButtons.Add(inputEvent, new List<Action>());
                _subscribersButtons[inputEvent].Add(callback);
            }
        }

        public void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (_subscribersAxises.ContainsKey(inputEvent))
            {
                if (!_subscribersAxises[inputEvent].Contains(callback))
                {
                    _subscribersAxises[inputEvent].Add(callback);
                }
            }
            else
            {
                _subscribersAxises.Add(inputEvent, new List<Action<Vector2>>());
                _subscribersAxises[inputEvent].Add(callback);
            }
        }

        public void UnSubscribeChangeLockState(Action<bool> changeLockStateAction)
        {
            if (_subscribersLockState.Contains(changeLockStateAction))
            {
                _subscribersLockState.Remove(changeLockStateAction);
            }
        }

        public void UnSubscribeButtons(EInputEvents inputEvent, Action callback)
        {
            // Removing the last callback leaves an empty list in the dictionary, which later
            // subscriptions reuse.
            if (_subscribersButtons.ContainsKey(inputEvent) && _subscribersButtons[inputEvent].Contains(callback))
            {
                _subscribersButtons[inputEvent].Remove(callback);
            }
        }

        public void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback)
        {
            if (_subscribersAxises.ContainsKey(inputEvent) && _subscribersAxises[inputEvent].Contains(callback))
            {
                _subscribersAxises[inputEvent].Remove(callback);
            }
        }

        /// <summary>
        /// Only the subscriber collections are cleared. The binder listeners added in
        /// `BinderInitialize` stay, so events keep arriving and find no subscribers.
        /// </summary>
        public void UnSubscribeAll()
        {
            _subscribersLockState.Clear();
            _subscribersButtons.Clear();
            _subscribersAxises.Clear();
        }

        private void InvokeChangeLockState(bool state)
        {
            foreach (var action in _subscribersLockState)
            {
                action.Invoke(state);
            }
        }

        private void InvokeButtonPress(EInputEvents buttonEvent)
        {
            if (_lockInputCurrentState)
            {
                return;
            }

            if (_subscribersButtons.ContainsKey(buttonEvent))
            {
                // `ToList` iterates over a snapshot, so a callback may subscribe or unsubscribe
                // during dispatch without changing the list being enumerated.
                foreach (var action in _subscribersButtons[buttonEvent].ToList())
                {
                    action?.Invoke();
                }
            }
        }

        private void InvokeAxisChange(EInputEvents axis, Vector2 value)
        {
            if (_lockInputCurrentState)
            {
                return;
            }
            
            if (_subscribersAxises.ContainsKey(axis))
            {
                foreach (var action in _subscribersAxises[axis])
                {
                    action?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Disposal clears subscribers only and does not touch the binder.
        /// </summary>
        public void Dispose()
        {
            UnSubscribeAll();
        }
    }
}
