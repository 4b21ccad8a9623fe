/*
 * Adds a Transform to a held entity, disables it, sets its position, rotation and scale, and
 * writes a message to the console and to the native log. Debug passes log and error text to the
 * engine through natively implemented calls.
 */
using System;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;


namespace CSharpScripts
{
    public class Class1
    {
        Entity entity;
        Transform transform;

        void PrintThis(String msg)
        {
            Vector2D v = new Vector2D(100.0f);
            entity.AddComponent<Transform>().SetActive(false);
            transform = entity.GetComponent<Transform>();
            transform.translate = v;
            transform.rotation = 100.0f;
            transform.scale = v;
            Console.WriteLine("Hello from C#");
            Debug.Log(msg);
        }
    }

    internal class Debug
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern static public void Log_Native(string msg);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        extern static public void Error_Native(string msg);

        /// <summary>
        /// ToString is called before the native side is reached, so a null obj throws
        /// NullReferenceException here.
        /// </summary>
        public static void Log(object obj)
        {
            Log_Native(obj.ToString());
        }

        public static void Error(object obj)
        {
            Error_Native(obj.ToString());
        }
    }
}
