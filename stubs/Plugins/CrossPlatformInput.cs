// Stand-in for Standard Assets' CrossPlatformInputManager: named virtual axes that a host sets and
// the scripts read; an unset axis reads 0.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
