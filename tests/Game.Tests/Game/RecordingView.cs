/*
 * Records, in order of arrival, each object, Vector2 and Vector3 value a controller sends to its
 * view, tagged with its logic unit, and keeps the binder so a test can fire view events back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MVC.Interfaces;
using UnityEngine;

namespace Game.Tests.Game
{
    // A view that records every event its controller sends and sends the view's events back through the binder.
    public class RecordingView<T> : IView<T> where T : struct, Enum
    {
        public IBinder<T> Binder { get; private set; }

        public List<(T Unit, object Value)> Events { get; } = new List<(T, object)>();

        public void BinderInitialize(IBinder<T> binder)
        {
            Binder = binder;
            foreach (T unit in Enum.GetValues<T>())
            {
                // Each foreach iteration has its own unit variable, so each listener tags values
                // with the unit it was registered for; all three value kinds go into the same
                // list.
                binder.AddListenerObject(unit, value => Events.Add((unit, value)));
                binder.AddListenerVector2(unit, value => Events.Add((unit, value)));
                binder.AddListenerVector3(unit, value => Events.Add((unit, value)));
            }
        }

        /// <summary>
        /// Values for one unit keep the order in which they arrived.
        /// </summary>
        public List<object> ValuesOf(T unit) => Events.Where(e => e.Unit.Equals(unit)).Select(e => e.Value).ToList();
    }
}
