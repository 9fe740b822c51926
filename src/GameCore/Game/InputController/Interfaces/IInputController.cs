/*
 * Declares an input source that is both an ILogic keyed by EInputLogicUnit and disposable. Callers
 * can lock the cursor or the input, set Sensetive, and subscribe or unsubscribe by EInputEvents
 * key for button presses and 2D axis values, plus changes of the lock state.
 */
using GameCore.Game.InputController.Enums;
using MVC.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.InputController.Interfaces
{
    public interface IInputController : ILogic<EInputLogicUnit>, IDisposable
    {
        float Sensetive { get; }

        void SetCursorLockState(bool isLocked);
        void SetInputLockState(bool isLocked);
        void SetSensetive(float sensetive);
        void ResetControlls();
        void SubscribeChangeLockState(Action<bool> changeLockStateAction);
        void SubscribeButtons(EInputEvents inputEvent, Action callback);
        /// <summary>
        /// Axis subscribers receive a Vector2 with each event, while button subscribers get no
        /// argument.
        /// </summary>
        void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);
        void UnSubscribeChangeLockState(Action<bool> changeLockStateAction);
        void UnSubscribeButtons(EInputEvents inputEvent, Action callback);
        void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);
        void UnSubscribeAll();
    }
}
