/*
 * Exposes a box collider's trigger flag, offset, center, min, max and size to scripts by
 * forwarding every property get and set to an internal-call native function keyed by the owning
 * entity's ID. Nothing is cached in managed memory, so each read returns what native code holds at
 * that moment and each write takes effect there at once. These natives carry a Box suffix and are
 * declared here rather than inherited from ICollider, because the class derives straight from
 * BaseComponent.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class BoxCollider : BaseComponent
    {
        // is trigger
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetIsTriggerBox_Native(UInt32 _ID, out bool _isTrigger);
        /// <summary>
        /// The natives are public static, so other scripts can call them with any ID, not only this
        /// component's entity.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetIsTriggerBox_Native(UInt32 _ID, ref bool _isTrigger);

        // offset
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetOffsetBox_Native(UInt32 _ID, out Vector2D _offset);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetOffsetBox_Native(UInt32 _ID, ref Vector2D _offset);

        // Center
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetCenterBox_Native(UInt32 _ID, out Vector2D _center);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetCenterBox_Native(UInt32 _ID, ref Vector2D _center);

        // Min
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetMin_Native(UInt32 _ID, out Vector2D _min);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetMin_Native(UInt32 _ID, ref Vector2D _min);
        // Max
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetMax_Native(UInt32 _ID, out Vector2D _max);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetMax_Native(UInt32 _ID, ref Vector2D _max);
        // Size
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetSize_Native(UInt32 _ID, out Vector2D _size);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetSize_Native(UInt32 _ID, ref Vector2D _size);


        /// <summary>
        /// Getters call the native with out on a fresh local and return it; setters hand over the
        /// setter's own value parameter by ref, so anything native writes through that ref never
        /// reaches the caller's variable.
        /// </summary>
        public bool isTrigger
        {
            get {
                bool _isTrigger = false;
                GetIsTriggerBox_Native(entity.ID, out _isTrigger);
                return _isTrigger;
            }
            set { SetIsTriggerBox_Native(entity.ID, ref value); }
        }
        public Vector2D offset
        {
            get {
                Vector2D _offset = new Vector2D();
                GetOffsetBox_Native(entity.ID, out _offset);
                return _offset;
            }
            set { SetOffsetBox_Native(entity.ID, ref value); }
        }
        public Vector2D center
        {
            get {
                Vector2D _center = new Vector2D();
                GetCenterBox_Native(entity.ID, out _center);
                return _center;
            }
            set { SetCenterBox_Native(entity.ID, ref value); }
        }
        /// <summary>
        /// Min, max and size are forwarded one at a time; the managed side never recomputes center
        /// or size when min or max changes, or the reverse.
        /// </summary>
        public Vector2D min
        {
            get {
                Vector2D _min = new Vector2D();
                GetMin_Native(entity.ID, out _min);
                return _min;
            }
            set { SetMin_Native(entity.ID, ref value); }
        }
        public Vector2D max
        {
            get {
                Vector2D _max = new Vector2D();
                GetMax_Native(entity.ID, out _max);
                return _max;
            }
            set { SetMax_Native(entity.ID, ref value); }
        }
        public Vector2D size
        {
            get {
                Vector2D _size = new Vector2D();
                GetSize_Native(entity.ID, out _size);
                return _size;
            }
            set { SetSize_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Passes typeof(BoxCollider) so the shared native toggle, one entry point for every
        /// component type, knows which of the entity's components to switch.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(BoxCollider));
        }
    }
}
