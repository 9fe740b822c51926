/*
 * Sets up crash reporting by adding the Fabric and Crashlytics init components to the given
 * GameObject and then starting the Fabric runtime; SetDebugMode passes its flag to Crashlytics.
 */
using Fabric;
using Fabric.Internal;
using Fabric.Internal.Crashlytics;
using Fabric.Runtime;
using PluginWrappers.Crashlytics.Interface;
using UnityEngine;

namespace PluginWrappers.Crashlytics.FabricSDK.Controller
{
    public class FabricCrashlytics : ICrashlytics
    {
        public void Initialize(GameObject gameObject)
        {
            gameObject.AddComponent<FabricInit>();
            gameObject.AddComponent<CrashlyticsInit>();
            Fabric.Runtime.Fabric.Initialize();
        }

        public void SetDebugMode(bool debugMode)
        {
            Fabric.Crashlytics.Crashlytics.SetDebugMode(debugMode);
        }
    }
}
