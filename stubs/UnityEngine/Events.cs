// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (var l in _listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        /// <summary>
        /// Invoke is internal here, so outside code cannot raise this event, while Unity's
        /// UnityEvent&lt;T0&gt;.Invoke is public.
        /// </summary>
        internal void Invoke(T0 arg0)
        {
            foreach (var l in _listeners.ToArray()) l(arg0);
        }
    }
}
