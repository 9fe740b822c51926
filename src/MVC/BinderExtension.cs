using System;
using System.Collections.Generic;
using MVC.Interfaces;
using UnityEngine;

namespace MVC
{
    /// <summary>
    /// Connects a logic and a view through two listener tables; each side registers in its own
    /// table and invokes into the other's.
    /// </summary>
    public static class BinderExtension
    {
        public static void Bind<TLogicUnit>(this ILogic<TLogicUnit> logic, IView<TLogicUnit> view) where TLogicUnit : struct
        {
            var logicSide = new Listeners<TLogicUnit>();
            var viewSide = new Listeners<TLogicUnit>();

            // Logic listens on logicSide and raises events on viewSide, so InvokeEvent from the
            // logic reaches only view listeners.
            var logicBinder = new Binder<TLogicUnit>(logicSide.Add, viewSide.Invoke, logicSide.Add, viewSide.Invoke,
                logicSide.Add, viewSide.Invoke);
            var viewBinder = new Binder<TLogicUnit>(viewSide.Add, logicSide.Invoke, viewSide.Add, logicSide.Invoke,
                viewSide.Add, logicSide.Invoke);
            // Only disposing the view binder clears the tables, and it clears both sides.
            viewBinder.OnDispose += logicSide.Clear;
            viewBinder.OnDispose += viewSide.Clear;

            // The view is initialized first, so its listeners exist if the logic raises events
            // during its own BinderInitialize.
            view.BinderInitialize(viewBinder);
            logic.BinderInitialize(logicBinder);
        }

        /// <summary>
        /// Each payload type has its own table. An event raised with a Vector2 reaches only the
        /// Vector2 listeners for that unit, not the object ones.
        /// </summary>
        private class Listeners<TLogicUnit> where TLogicUnit : struct
        {
            private readonly Dictionary<TLogicUnit, Action<object>> _objectActions = new Dictionary<TLogicUnit, Action<object>>();
            private readonly Dictionary<TLogicUnit, Action<Vector2>> _vector2Actions = new Dictionary<TLogicUnit, Action<Vector2>>();
            private readonly Dictionary<TLogicUnit, Action<Vector3>> _vector3Actions = new Dictionary<TLogicUnit, Action<Vector3>>();

            public void Add(TLogicUnit logicUnit, Action<object> action) => Add(_objectActions, logicUnit, action);
            public void Add(TLogicUnit logicUnit, Action<Vector2> action) => Add(_vector2Actions, logicUnit, action);
            public void Add(TLogicUnit logicUnit, Action<Vector3> action) => Add(_vector3Actions, logicUnit, action);

            /// <summary>
            /// With no listener for the unit, the call does nothing.
            /// </summary>
            public void Invoke(TLogicUnit logicUnit, object someObject) => Get(_objectActions, logicUnit)?.Invoke(someObject);
            public void Invoke(TLogicUnit logicUnit, Vector2 vector2) => Get(_vector2Actions, logicUnit)?.Invoke(vector2);
            public void Invoke(TLogicUnit logicUnit, Vector3 vector3) => Get(_vector3Actions, logicUnit)?.Invoke(vector3);

            public void Clear()
            {
                _objectActions.Clear();
                _vector2Actions.Clear();
                _vector3Actions.Clear();
            }

            private static void Add<TAction>(Dictionary<TLogicUnit, TAction> actions, TLogicUnit logicUnit, TAction action) where TAction : Delegate
            {
                // Several listeners on one unit are chained with Delegate.Combine and run in
                // registration order.
                actions[logicUnit] = actions.TryGetValue(logicUnit, out var existing) ? (TAction)Delegate.Combine(existing, action) : action;
            }

            private static TAction Get<TAction>(Dictionary<TLogicUnit, TAction> actions, TLogicUnit logicUnit) where TAction : class
            {
                return actions.TryGetValue(logicUnit, out var action) ? action : null;
            }
        }
    }
}
