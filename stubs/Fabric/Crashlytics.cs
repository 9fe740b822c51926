// Stands in for the Fabric SDK's Fabric.Crashlytics.Crashlytics (crash reports; nothing is sent from here).
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>
        /// Does nothing here, unlike Fabric's, which sets debug mode.
        /// </summary>
        public static void SetDebugMode(bool debugMode)
        {
        }
    }
}
