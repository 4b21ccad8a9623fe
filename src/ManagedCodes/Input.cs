/*
 * Exposes the engine's keyboard state to scripts, and each query passes the key code to a native
 * internal call.
 */
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes
{
    public static class Input
    {
        /// <summary>
        /// Each native query returns the engine's answer for one key, and the public methods below
        /// return it unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool IsKeyPressed_Native(Keycode _key);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool IsKeyTriggered_Native(Keycode _key);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool IsKeyReleased_Native(Keycode _key);

        // held down now
        public static bool IsKeyPressed(Keycode _key)
        {
            return IsKeyPressed_Native(_key);
        }

        // went down this frame
        public static bool IsKeyTriggered(Keycode _key)
        {
            return IsKeyTriggered_Native(_key);
        }

        // went up this frame
        public static bool IsKeyReleased(Keycode _key)
        {
            return IsKeyReleased_Native(_key);
        }
    }
}
