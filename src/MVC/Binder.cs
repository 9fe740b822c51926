/*
 * Routes listener registration and event invocation for a struct key type through delegates that
 * are supplied from outside. The constructor receives six delegates, a register and an invoke pair
 * for each of object, Vector2 and Vector3 payloads, and the public methods only forward to the
 * matching one. The binder itself stores no listeners. Dispose notifies OnDispose subscribers once
 * and then clears them.
 */
using System;
using MVC.Interfaces;
using UnityEngine;

namespace MVC
{
    /// <summary>
    /// TLogicUnit is constrained to struct, so the key passed to every delegate is a value type and
    /// can never be null.
    /// </summary>
    public class Binder<TLogicUnit> : IBinder<TLogicUnit>, IDisposable where TLogicUnit : struct
    {
        /// <summary>
        /// Raised once per Dispose call; it is cleared right afterwards, so a second Dispose raises
        /// nothing.
        /// </summary>
        public event Action OnDispose;
        
        private readonly Action<TLogicUnit, Action<object>> _registerActions;
        private readonly Action<TLogicUnit, object> _invokeActions;
        private readonly Action<TLogicUnit, Action<Vector2>> _registerVectorActions;
        private readonly Action<TLogicUnit, Vector2> _invokeVectorActions;
        private readonly Action<TLogicUnit, Action<Vector3>> _registerVector3Actions;
        private readonly Action<TLogicUnit, Vector3> _invokeVector3Actions;
        
        /// <summary>
        /// Any of the six delegates may be null; the forwarding methods use ?. so calls for that
        /// payload kind simply do nothing.
        /// </summary>
        public Binder(Action<TLogicUnit, Action<object>> registerActions, Action<TLogicUnit, object> invokeActions, 
            Action<TLogicUnit, Action<Vector2>> registerVectorActions, Action<TLogicUnit, Vector2> invokeVectorActions,
            Action<TLogicUnit, Action<Vector3>> registerVector3Actions, Action<TLogicUnit, Vector3> invokeVector3Actions)
        {
            _registerActions = registerActions;
            _registerVectorActions = registerVectorActions;
            _invokeActions = invokeActions;
            _invokeVectorActions = invokeVectorActions;
            _registerVector3Actions = registerVector3Actions;
            _invokeVector3Actions = invokeVector3Actions;
        }

        public void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3)
        {
            _registerVector3Actions?.Invoke(logicUnit, vector3);
        }
        
        public void AddListenerObject(TLogicUnit logicUnit, Action<object> action)
        {
            _registerActions?.Invoke(logicUnit, action);
        }

        public void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2)
        {
            _registerVectorActions?.Invoke(logicUnit, vector2);
        }
        
        public void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3)
        {
            _invokeVector3Actions?.Invoke(logicUnit, vector3);
        }
        
        /// <summary>
        /// Overload resolution picks the payload kind: a Vector2 or Vector3 argument goes to its
        /// typed overload, and any other value, including a vector typed as object, goes to this
        /// object path.
        /// </summary>
        public void InvokeEvent(TLogicUnit logicUnit, object someObject)
        {
            _invokeActions?.Invoke(logicUnit, someObject);
        }
        
        public void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2)
        {
            _invokeVectorActions?.Invoke(logicUnit, vector2);
        }

        public void Dispose()
        {
            OnDispose?.Invoke();
            OnDispose = null;
        }
    }
}
