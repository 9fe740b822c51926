/*
 * Analytics wrapper that logs messages, optionally with named parameters, and handles pause,
 * enable and disable through the listener interfaces it inherits.
 */
using System.Collections.Generic;
using General.Interfaces;

namespace PluginWrappers.Analitica.Interface
{
    public interface IAnalitycs : IApplicationPauseListener, IEnableListener, IDisableListener
    {
        void Initialize();
        void Log(string message);
        void Log(string message, Dictionary<string, object> parameters);
    }
}
