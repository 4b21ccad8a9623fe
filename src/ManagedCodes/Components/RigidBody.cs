/*
 * Gives scripts a rigid body's motion and material values as properties: velocity and force as
 * Vector2D, and torque, angular velocity, drag, elasticity, mass and a gravity flag as scalars.
 * Every access is one internal call keyed by the owning entity's ID, with nothing cached, so two
 * reads in a row can differ if native code updates the body between them. ApplyForce is a separate
 * entry point from the force property.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class RigidBody : BaseComponent
    {
        #region Velocity

        /// <summary>
        /// All natives are public static, so a caller holding an ID can read or write any body
        /// without going through an instance.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetVelocity_Native(UInt32 _ID, out Vector2D _velocity);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetVelocity_Native(UInt32 _ID, ref Vector2D _velocity);

        #endregion

        #region Acceleration

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetAcceleration_Native(UInt32 _ID, out Vector2D _acceleration);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetAcceleration_Native(UInt32 _ID, ref Vector2D _acceleration);

        #endregion

        #region Force

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetForce_Native(UInt32 _ID, out Vector2D _force);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetForce_Native(UInt32 _ID, ref Vector2D _force);

        #endregion

        #region Drag

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetDrag_Native(UInt32 _ID, out float _drag);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetDrag_Native(UInt32 _ID, ref float _drag);

        #endregion

        #region "Elasticity"

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetElasticity_Native(UInt32 _ID, out float _elasticity);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetElasticity_Native(UInt32 _ID, ref float _elasticity);

        #endregion

        #region "Torque"

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetTorque_Native(UInt32 _ID, out float _torque);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetTorque_Native(UInt32 _ID, ref float _torque);

        #endregion

        #region "AngularVelocity"

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetAngularVelocity_Native(UInt32 _ID, out float _angularVelocity);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetAngularVelocity_Native(UInt32 _ID, ref float _angularVelocity);

        #endregion

        #region "Mass"

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetMass_Native(UInt32 _ID, out float _mass);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetMass_Native(UInt32 _ID, ref float _mass);

        #endregion

        #region "UsedGravity"

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void GetUsedGravity_Native(UInt32 _ID, out bool _useGravity);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void SetUsedGravity_Native(UInt32 _ID, ref bool _useGravity);

        #endregion

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public extern static void ApplyForce_Native(UInt32 _ID, out Vector2D _vector2D);

        /// <summary>
        /// Vector getters start from new Vector2D() and let the out call fill it; setters pass the
        /// setter's value parameter by ref, so nothing native writes back reaches the caller.
        /// </summary>
        public Vector2D velocity
        {
            get
            {
                Vector2D _velocity = new Vector2D();
                GetVelocity_Native(entity.ID,out _velocity);
                return _velocity;
            }
            set { SetVelocity_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// force goes through GetForce_Native and SetForce_Native; ApplyForce below uses its own
        /// native instead.
        /// </summary>
        public Vector2D force
        {
            get
            {
                Vector2D _force = new Vector2D();
                GetForce_Native(entity.ID, out _force);
                return _force;
            }
            set { SetForce_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Scalar getters seed their local with 0.0f or false before the out call, and each setter
        /// writes one value alone; changing mass, say, triggers no managed recomputation of
        /// velocity or any other value.
        /// </summary>
        public float torque
        {
            get
            {
                float _torque = 0.0f;
                GetTorque_Native(entity.ID, out _torque);
                return _torque;
            }
            set { SetTorque_Native(entity.ID, ref value); }
        }

        public float angularVelocity
        {
            get
            {
                float _angularVelocity = 0.0f;
                GetAngularVelocity_Native(entity.ID, out _angularVelocity);
                return _angularVelocity;
            }
            set { SetAngularVelocity_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// No range check happens in managed code, so negative or out-of-range drag or elasticity
        /// values go straight to native code.
        /// </summary>
        public float drag
        {
            get
            {
                float _drag = 0.0f;
                GetDrag_Native(entity.ID, out _drag);
                return _drag;
            }
            set { SetDrag_Native(entity.ID, ref value); }
        }

        public float elasticity
        {
            get
            {
                float _elasticity = 0.0f;
                GetElasticity_Native(entity.ID, out _elasticity);
                return _elasticity;
            }
            set { SetElasticity_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Mass accepts any float, zero and negative included, since the setter forwards it
        /// unchecked.
        /// </summary>
        public float mass
        {
            get
            {
                float _mass = 0.0f;
                GetMass_Native(entity.ID, out _mass);
                return _mass;
            }
            set { SetMass_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Wraps GetUsedGravity_Native and SetUsedGravity_Native under the name useGravity.
        /// </summary>
        public bool useGravity
        {
            get
            {
                bool _useGravity = false;
                GetUsedGravity_Native(entity.ID, out _useGravity);
                return _useGravity;
            }
            set { SetUsedGravity_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Sends the vector to ApplyForce_Native through an out argument bound to this method's own
        /// parameter, so the caller's variable is never reassigned and nothing is returned.
        /// </summary>
        public void ApplyForce(Vector2D _force)
        {
            ApplyForce_Native(entity.ID, out _force);
        }

        /// <summary>
        /// Reports typeof(RigidBody) to the shared native toggle.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(RigidBody));
        }
    }
}
