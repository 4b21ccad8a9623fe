/*
 * Reads the frame's delta time from the engine through a native out parameter on every access of
 * deltaTime, with no caching.
 */
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes
{
    public static class Time
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetDeltaTime_Native(out double _deltaTime);

        // seconds of the engine's current frame
        public static double deltaTime
        {
            get
            {
                double _deltaTime;
                GetDeltaTime_Native(out _deltaTime);
                return _deltaTime;
            }
        }
    }
}
