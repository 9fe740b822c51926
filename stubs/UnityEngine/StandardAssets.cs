// Stand-in for Unity's Standard Assets (UnityStandardAssets.CrossPlatformInput), shipped with the Unity engine:
// virtual input axes as plain state; a touch control sets an axis, the game reads it (0 when never set).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => _axes.TryGetValue(name, out var value) ? value : 0f;

        public static void SetAxis(string name, float value) => _axes[name] = value;

        internal static void ResetState() => _axes.Clear();
    }
}
