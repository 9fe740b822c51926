using System;
using General.Interfaces;

namespace General.Fsm.Interfaces
{
    /// <summary>
    /// TState must be a value type, for example an enum.
    /// </summary>
    public interface IFsmController<TState> : IUpdatable where TState : struct
    {
        void Initialize(TState startState);
        void AddTransition(TState startState, TState endState, Action<float> action);
        void Advance(TState state);
    }
}
