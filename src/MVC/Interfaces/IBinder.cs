using System;
using UnityEngine;

namespace MVC.Interfaces
{
    /// <summary>
    /// Routes events keyed by a logic unit to listeners that take an object, a Vector2 or a
    /// Vector3.
    /// </summary>
    public interface IBinder<TLogicUnit> : IDisposable
    {
        void AddListenerObject(TLogicUnit logicUnit, Action<object> action);
        void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2);
        void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3);
        void InvokeEvent(TLogicUnit logicUnit, object someObject = null);
        void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2);
        void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3);
    }
}
