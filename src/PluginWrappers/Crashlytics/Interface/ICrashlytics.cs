/*
 * Starts crash reporting on a host GameObject and toggles debug mode.
 */
using UnityEngine;

namespace PluginWrappers.Crashlytics.Interface
{
    public interface ICrashlytics
    {
        void Initialize(GameObject gameObject);
        void SetDebugMode(bool debugMode);
    }
}
