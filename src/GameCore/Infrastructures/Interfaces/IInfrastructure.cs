/*
 * Declares an infrastructure object with Initialization, per-frame updates, disposal, and enable,
 * disable, pause and quit listeners.
 */
using General.Interfaces;
using System;

namespace GameCore.Infrastructures.Interfaces
{
    public interface IInfrastructure : IDisposable, IUpdatable, IEnableListener,
        IDisableListener, IApplicationPauseListener, IApplicationQuitListener
    {
        void Initialization();
    }
}
