/*
 * Gives scripts a circle collider's trigger flag, offset, center and radius by forwarding each
 * property access to an internal call keyed by the owning entity's ID. It derives from
 * BaseComponent directly, so these members parallel ICollider's rather than inherit them, and
 * nothing is cached between calls.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class CircleCollider : BaseComponent
    {
        // is trigger
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetIsTriggerCircle_Native(UInt32 _ID, out bool _isTrigger);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetIsTriggerCircle_Native(UInt32 _ID, ref bool _isTrigger);

        // offset
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetOffsetCircle_Native(UInt32 _ID, out Vector2D _offset);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetOffsetCircle_Native(UInt32 _ID, ref Vector2D _offset);

        // Center
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetCenterCircle_Native(UInt32 _ID, out Vector2D _center);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetCenterCircle_Native(UInt32 _ID, ref Vector2D _center);

        // radius
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void GetRadius_Native(UInt32 _ID, out float _radius);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public static extern void SetRadius_Native(UInt32 _ID, ref float _radius);



        /// <summary>
        /// Each getter reads into a local through out and returns it; each setter passes its value
        /// parameter by ref, so the caller's own variable is never written back.
        /// </summary>
        public bool isTrigger
        {
            get {
                bool _isTrigger = false;
                GetIsTriggerCircle_Native(entity.ID, out _isTrigger);
                return _isTrigger;
            }
            set { SetIsTriggerCircle_Native(entity.ID, ref value); }
        }
        public Vector2D offset
        {
            get {
                Vector2D _offset = new Vector2D();
                GetOffsetCircle_Native(entity.ID, out _offset);
                return _offset;
            }
            set { SetOffsetCircle_Native(entity.ID, ref value); }
        }
        public Vector2D center
        {
            get {
                Vector2D _center = new Vector2D();
                GetCenterCircle_Native(entity.ID, out _center);
                return _center;
            }
            set { SetCenterCircle_Native(entity.ID, ref value); }
        }
        /// <summary>
        /// Radius is a single float going through GetRadius_Native and SetRadius_Native, which
        /// unlike the other natives here carry no Circle suffix.
        /// </summary>
        public float radius
        {
            get
            {
                float _radius;
                GetRadius_Native(entity.ID, out _radius);
                return _radius;
            }
            set { SetRadius_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Identifies itself with typeof(CircleCollider) so the one shared native toggle switches
        /// the right component.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(CircleCollider));
        }
    }
}
