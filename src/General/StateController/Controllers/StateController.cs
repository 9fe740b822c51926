/*
 * Holds a current value of a struct type and notifies every subscriber each time Advance sets it,
 * even when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using General.StateController.Interfaces;

namespace General.StateController.Controllers
{
    public class StateController<TStateUnit> : IStateController<TStateUnit>
        where TStateUnit : struct
    {
        private readonly IList<Action<TStateUnit>> _actions;

        private TStateUnit _currentState;

        public StateController()
        {
            _actions = new List<Action<TStateUnit>>();
        }

        public void Advance(TStateUnit stateUnit)
        {
            _currentState = stateUnit;
            // Iterates a copy, so a subscriber can subscribe or unsubscribe during notification
            // without breaking the loop; such changes take effect from the next Advance.
            foreach (var action in new List<Action<TStateUnit>>(_actions)) action?.Invoke(stateUnit);
        }

        public TStateUnit GetState() => _currentState;

        public void Subscribe(Action<TStateUnit> onStateChange)
        {
            // Duplicate delegates are ignored, so each one runs once per Advance.
            if (!_actions.Contains(onStateChange)) _actions.Add(onStateChange);
        }

        public void UnSubscribe(Action<TStateUnit> onStateChange)
        {
            if (_actions.Contains(onStateChange)) _actions.Remove(onStateChange);
        }
    }
}
