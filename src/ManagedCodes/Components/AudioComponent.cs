/*
 * Forwards sound-effect requests for its entity to the engine, PlaySFX by name and StopAllSFX,
 * both as InternalCalls keyed by the entity's ID.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class AudioComponent : BaseComponent
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void PlaySFX_Native(UInt32 _ID, string _name);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void StopAllSFX_Native(UInt32 _ID);

        public void PlaySFX(string _name)
        {
            PlaySFX_Native(entity.ID, _name);
        }

        public void StopAllSFX()
        {
            StopAllSFX_Native(entity.ID);
        }

        public override void SetActive(bool _active)
        {
            // The component's type tells the shared native call which of the entity's components
            // to switch.
            SetComponentActive_Native(entity.ID, _active, typeof(AudioComponent));
        }
    }
}
