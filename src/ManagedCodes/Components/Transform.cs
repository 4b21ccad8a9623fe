/*
 * Exposes an entity's position, rotation and scale as properties, each get or set crossing into
 * native code once, keyed by the owning entity's ID, with no managed copy kept.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class Transform : BaseComponent
    {
        /// <summary>
        /// The position natives are named Transform while the property that wraps them is
        /// translate.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetTransform_Native(UInt32 _ID, out Vector2D vector2D);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetTransform_Native(UInt32 _ID, ref Vector2D vector2D);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetRotation_Native(UInt32 _ID, out float vector2D);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetRotation_Native(UInt32 _ID, ref float vector2D);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetScale_Native(UInt32 _ID, out Vector2D vector2D);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetScale_Native(UInt32 _ID, ref Vector2D vector2D);

        public Vector2D translate
        {
            get
            {
                Vector2D _pos = new Vector2D();
                GetTransform_Native(entity.ID, out _pos);
                return _pos;
            }
            set { SetTransform_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Rotation is a single float seeded to 0.0f before the out call; the managed side applies
        /// no wrapping or unit conversion to it.
        /// </summary>
        public float rotation
        {
            get
            {
                float _rotation = 0.0f;
                GetRotation_Native(entity.ID, out _rotation);
                return _rotation;
            }
            set { SetRotation_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Scale is one Vector2D, so its parts are always written together in a single call.
        /// </summary>
        public Vector2D scale
        {
            get
            {
                Vector2D _scale = new Vector2D();
                GetScale_Native(entity.ID, out _scale);
                return _scale;
            }
            set { SetScale_Native(entity.ID, ref value); }
        }
        /// <summary>
        /// Reports typeof(Transform) to the shared native toggle.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(Transform));
        }
    }
}
