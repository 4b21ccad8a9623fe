using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    abstract class ICollider : BaseComponent
    {
        // is trigger
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetIsTrigger_Native(UInt32 _ID, out bool _isTrigger);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetIsTrigger_Native(UInt32 _ID, ref bool _isTrigger);

        // offset
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetOffset_Native(UInt32 _ID, out Vector2D _offset);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetOffset_Native(UInt32 _ID, ref Vector2D _offset);

        // Center
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetCenter_Native(UInt32 _ID, out Vector2D _center);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetCenter_Native(UInt32 _ID, ref Vector2D _center);

        /// <summary>
        /// Getters pull into a local through out; setters pass the setter's value parameter by ref,
        /// never the caller's variable.
        /// </summary>
        public bool isTrigger
        {
            get {
                bool _isTrigger = false;
                GetIsTrigger_Native(entity.ID, out _isTrigger);
                return _isTrigger;
            }
            set { SetIsTrigger_Native(entity.ID, ref value); }
        }
        public Vector2D offset
        {
            get {
                Vector2D _offset = new Vector2D();
                GetOffset_Native(entity.ID, out _offset);
                return _offset;
            }
            set { SetOffset_Native(entity.ID, ref value); }
        }
        public Vector2D center
        {
            get {
                Vector2D _center = new Vector2D();
                GetCenter_Native(entity.ID, out _center);
                return _center;
            }
            set { SetCenter_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Passes typeof(ICollider), not the runtime type, so any subclass that keeps this override
        /// reports itself to native code as ICollider.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(ICollider));
        }
    }
}
