using System;

namespace General.WindowFSM.Interfaces
{
    /// <summary>
    /// Initialize sets the first window; OnChangeWindow carries a window type.
    /// </summary>
    public interface IWindowFSM<TWindowType> : IDisposable where TWindowType : struct
    {
        event Action<TWindowType> OnChangeWindow;

        void Initialize(TWindowType windowType);
        void Advance(TWindowType windowType);
    }
}
