using System;
using General.Interfaces;

namespace General.SimpleFsm.Interfaces
{
	/// <summary>
	/// Each state registers an Action&lt;float&gt;; TState must be a value type.
	/// </summary>
	public interface ISimpleFsm<TState> : IUpdatable where TState : struct
	{
		TState CurrentState { get; }

		void AddState(TState state, Action<float> action);
		void Advance(TState state);
	}
}
