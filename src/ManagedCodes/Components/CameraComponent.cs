/*
 * Wraps a camera's zoom level, zoomed-in flag and Vector3D position as properties, each access
 * making a single internal call keyed by the owning entity's ID.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class CameraComponent : BaseComponent
    {
        /// <summary>
        /// The natives are private, so scripts reach camera state only through the properties
        /// below.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetCameraZoom_Native(UInt32 _ID, out float zoom);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetCameraZoom_Native(UInt32 _ID, ref float zoom);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetCameraPosition_Native(UInt32 _ID, out Vector3D state);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetCameraPosition_Native(UInt32 _ID, ref Vector3D state);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetCameraZoomedIn_Native(UInt32 _ID, out bool zoomedIn);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetCameraZoomedIn_Native(UInt32 _ID, ref bool zoomedIn);

        /// <summary>
        /// Zoom and zoomedIn are stored and set independently; writing one does not update the
        /// other on the managed side.
        /// </summary>
        public bool zoomedIn
        {
            get
            {
                bool zoomedIn;
                GetCameraZoomedIn_Native(entity.ID, out zoomedIn);
                return zoomedIn;
            }
            set { SetCameraZoomedIn_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Position is a Vector3D, unlike the Vector2D values used by the colliders and Transform,
        /// and is read fresh on every access.
        /// </summary>
        public Vector3D position
        {
            get
            {
                Vector3D state;
                GetCameraPosition_Native(entity.ID, out state);
                return state;
            }
            set { SetCameraPosition_Native(entity.ID, ref value); }
        }

        public float zoom
        {
            get
            {
                float zoom;
                GetCameraZoom_Native(entity.ID, out zoom);
                return zoom;
            }
            set { SetCameraZoom_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Reports typeof(CameraComponent) to the shared native toggle, which serves every
        /// component type.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(CameraComponent));
        }
    }
}
