/*
 * Runs a per-frame update action for whichever state is current, with optional actions on leaving
 * and entering states. AddState must register a state before Advance can move to it, and
 * CustomUpdate then calls the current state's action with the frame delta.
 */
using System;
using System.Collections.Generic;
using General.Interfaces;
using General.SimpleFsm.Interfaces;
using UnityEngine;

namespace General.SimpleFsm
{
	public class SimpleFsm<TState> : ISimpleFsm<TState>, IUpdatable
		where TState : struct
	{
		private readonly IDictionary<TState, Action<float>> _states;
		private readonly IDictionary<TState, Action> _beginStateActions;
		private readonly IDictionary<TState, Action> _endStateActions;

		private Action<float> _currentStateAction;

		public SimpleFsm(TState currentState)
		{
			CurrentState = currentState;

			_states = new Dictionary<TState, Action<float>>();
			_beginStateActions = new Dictionary<TState, Action>();
			_endStateActions = new Dictionary<TState, Action>();
		}

		public TState CurrentState { get; private set; }

		public void AddState(TState state, Action<float> action)
		{
			if (!_states.ContainsKey(state))
			{
				_states[state] = action;

				// The starting state gets its update action as soon as it is registered, so
				// CustomUpdate works without an initial Advance.
				if (state.Equals(CurrentState) && _currentStateAction == null) _currentStateAction = action;
			}
			else
			{
				throw new Exception($"Error. Acton for {state} exists already");
			}
		}

		public void Advance(TState state)
		{
			if (_states.ContainsKey(state))
			{
				// The old state's end action runs before the new state's begin action, and
				// CurrentState changes only after both, so a begin action still sees the old
				// state. Advancing to the current state runs both actions again.
				if (_endStateActions.ContainsKey(CurrentState)) _endStateActions[CurrentState]?.Invoke();
				if (_beginStateActions.ContainsKey(state)) _beginStateActions[state]?.Invoke();

				CurrentState = state;
				_currentStateAction = _states[state];
			}
			else
			{
				// An unregistered target throws before any end or begin action runs, leaving the
				// state unchanged.
				throw new Exception($"Error. Action for {state} - not setted");
			}
		}

		public void SetBeginStateAction(TState state, Action action) => _beginStateActions[state] = action;
		public void SetEndStateAction(TState state, Action action) => _endStateActions[state] = action;


		public void CustomUpdate(float deltaTime) => _currentStateAction?.Invoke(deltaTime);
	}
}
