// Stands in for the Fabric SDK's Fabric.Runtime.Fabric (starts the Fabric kits; nothing to start here).
namespace Fabric.Runtime
{
    public static class Fabric
    {
        /// <summary>
        /// Does nothing here; Fabric's starts the kits.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
