/*
 * Finite state machine keyed by pairs of states. Each registered (from, to) pair owns an action,
 * and Advance moves to a new state only along a registered pair. On a move, the entering state's
 * begin action runs, then the leaving state's end action, and the pair's action becomes the
 * current one. In updatable mode CustomUpdate passes the frame delta to that action on every tick;
 * otherwise the action runs once with 0 right after the move. FsmState gives each pair value
 * equality so a freshly built pair can look up an existing entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.Fsm.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace General.Fsm
{
    public class FsmController<TState> : IFsmController<TState>, IUpdatable where TState : struct
    {
        /// <summary>
        /// Fixed at construction; decides whether the current transition action runs every frame or
        /// once per successful Advance.
        /// </summary>
        private readonly bool _updatable;
        /// <summary>
        /// Keyed by (start, end) pair; FsmState's value equality lets a newly constructed key find
        /// the entry registered earlier.
        /// </summary>
        private readonly IDictionary<FsmState<TState>, Action<float>> _transitions;
        private readonly IDictionary<TState, Action> _endTransitionActions;
        private readonly IDictionary<TState, Action> _beginTransitionActions;
        private TState _currentState;
        /// <summary>
        /// Action of the transition that led into the current state; null until Initialize finds
        /// one or an Advance succeeds.
        /// </summary>
        private Action<float> _currentStateAction;
        
        public FsmController(bool updatable)
        {
            _updatable = updatable;
            _transitions = new Dictionary<FsmState<TState>, Action<float>>();
            _endTransitionActions = new Dictionary<TState, Action>();
            _beginTransitionActions = new Dictionary<TState, Action>();
        }
        
        public TState GetCurrentState()
        {
            return _currentState;
        }

        public void Initialize(TState startState)
        {
            _currentState = startState;
            // Takes the action of a transition ending in startState, the first one met in the
            // dictionary's enumeration. If none ends there, FirstOrDefault yields a default pair
            // whose Value is null. Transitions must therefore be added before this call to have
            // any effect, and the action is not invoked here.
            _currentStateAction = _transitions.FirstOrDefault(t => t.Key.EndState.Equals(startState)).Value;
        }

        public void AddTransition(TState startState, TState endState, Action<float> action)
        {
            if (action == null)
            {
                throw new Exception("[FSM] Error. AddTransition action == null");
            }
            
            var key = new FsmState<TState>(startState, endState);
            // A duplicate pair keeps its first action; the new one is logged and dropped without
            // an exception.
            if (_transitions.ContainsKey(key))
            {
                Debug.LogErrorFormat("[FSM] Transition: {0} - {1} exists already", startState, endState);
                return;
            }
            
            _transitions.Add(key, action);
        }

        public void SetBeginStateAction(TState state, Action action)
        {
            // The indexer assignment replaces any earlier begin action for the same state.
            _beginTransitionActions[state] = action;
        }

        public void SetEndStateAction(TState state, Action action)
        {
            _endTransitionActions[state] = action;
        }

        public void Advance(TState state)
        {
            // Advancing to the state already held does nothing: no begin, end or transition action
            // runs.
            if (_currentState.Equals(state))
            {
                return;
            }
            
            var key = new FsmState<TState>(_currentState, state);
            if (_transitions.ContainsKey(key))
            {
                // The target's begin action fires before the old state's end action, and both run
                // while _currentState still holds the old state.
                InvokeBeginAction(state);
                InvokeEndAction(_currentState);
                _currentState = state;
                _currentStateAction = _transitions[key];
                if (!_updatable)
                {
                    // Non-updatable machines run the transition action once, with 0 as the delta.
                    _currentStateAction?.Invoke(0f);
                }
            }
            else
            {
                // An unregistered pair throws and leaves the state and current action unchanged.
                throw new ArgumentException($"Error. Not setted transiction for {_currentState}->{state}");
            }
        }

        private void InvokeEndAction(TState state)
        {
            // States with no end action, or one set to null, are skipped without error.
            if (_endTransitionActions.ContainsKey(state))
            {
                var action = _endTransitionActions[state];
                action?.Invoke();
            }
        }

        private void InvokeBeginAction(TState state)
        {
            if (_beginTransitionActions.ContainsKey(state))
            {
                var action = _beginTransitionActions[state];
                action?.Invoke();
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // In non-updatable mode ticks are ignored, so the action runs only from Advance.
            if (_updatable)
            {
                _currentStateAction?.Invoke(deltaTime);
            }
        }
    }
    
    /// <summary>
    /// Immutable (start, end) pair used as the transitions key; Equals and GetHashCode both compare
    /// the two fields, so two separately built pairs holding equal states match.
    /// </summary>
    internal class FsmState<TState>
    {
        public FsmState(TState startState, TState endState)
        {
            StartState = startState;
            EndState = endState;
        }

        public TState StartState { get; }
        public TState EndState { get; }

        public override bool Equals(object someObject)
        {
            if (someObject == null)
            {
                return false;
            }

            return someObject is FsmState<TState> && Equals((FsmState<TState>)someObject);
        }

        public bool Equals(FsmState<TState> other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return StartState.Equals(other.StartState) && EndState.Equals(other.EndState);
        }

        public override int GetHashCode()
        {
            // TState is unconstrained here, so each side is checked for null before hashing; a
            // pair with a null side hashes to 0.
            if (StartState == null || EndState == null)
            {
                return 0;
            }
            unchecked
            {
                // The 17/23 combine with field hashes 1 and 2 gives (17*23+1)*23+2 = 9018;
                // unchecked makes overflow wrap rather than throw.
                var hash = 17;
                hash = hash * 23 + StartState.GetHashCode();
                hash = hash * 23 + EndState.GetHashCode();
                return hash;
            }
        }
    }
}
