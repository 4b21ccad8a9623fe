/*
 * Exposes a particle component's lifetime as one float property, each get or set being a single
 * internal call keyed by the owning entity's ID.
 */
using System;
using System.Runtime.CompilerServices;


namespace CSharpScripts.ManagedCodes.Components
{
    class ParticleComponent : BaseComponent
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetLifeTime_Native(UInt32 _ID, out float _time);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetLifeTime_Native(UInt32 _ID, ref float _state);

        public float lifeTime
        {
            get
            {
                float _time;
                GetLifeTime_Native(entity.ID, out _time);
                return _time;
            }
            set { SetLifeTime_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Reports typeof(ParticleComponent) so the shared native toggle switches this component
        /// only.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(ParticleComponent));
        }
    }
}
