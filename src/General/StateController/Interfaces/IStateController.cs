using System;

namespace General.StateController.Interfaces
{
    /// <summary>
    /// UnSubscribe and GetState exist only on StateController, not on this interface.
    /// </summary>
    public interface IStateController<TStateUnit> where TStateUnit : struct
    {
        void Advance(TStateUnit stateUnit);
        void Subscribe(Action<TStateUnit> onStateChange);
    }
}
