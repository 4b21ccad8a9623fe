/*
 * Base for script components, each bound to an Entity; subclasses switch themselves on or off
 * through one shared native call keyed by type.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    public abstract class BaseComponent
    {
        protected bool active;

        public abstract void SetActive(bool _active);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        protected extern static void SetComponentActive_Native(UInt32 _ID, bool _active, Type _type);

        public Entity entity { get; set; }
    }
}
