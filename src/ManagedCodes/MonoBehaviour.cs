/*
 * Gives scripts access to their own entity. Component and script lookups pass through to Entity,
 * contact queries ask the native physics whether this entity and another one touched, and other
 * entities can be found by name. Component, script and contact queries read the entity property,
 * so it must be set before they are called.
 */
using System;
using System.Runtime.CompilerServices;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.ManagedCodes
{
    // The base of every script: the engine creates it on its entity, sets its public fields from the scene,
    // calls Init() once and Update() every frame.
    public abstract class MonoBehaviour
    {
        // contacts of the last physics step: began (enter), goes on (stay) or ended (exit)
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnTriggerEnter_Native(UInt32 _ID, UInt32 _otherID);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnTriggerStay_Native(UInt32 _ID, UInt32 _otherID);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnTriggerExit_Native(UInt32 _ID, UInt32 _otherID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnCollisionEnter_Native(UInt32 _ID, UInt32 _otherID);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnCollisionStay_Native(UInt32 _ID, UInt32 _otherID);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool OnCollisionExit_Native(UInt32 _ID, UInt32 _otherID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool GetEntityByName_Native(string _name, out UInt32 _ID);

        /// <summary>
        /// A null value makes GetComponent and GetScript throw, and makes the contact queries throw
        /// too whenever the other entity is non-null.
        /// </summary>
        public Entity entity { get; set; }

        /// <summary>
        /// Both hooks are empty by default, so subclasses override only the ones they need.
        /// </summary>
        public virtual void Init()
        {
        }

        public virtual void Update()
        {
        }

        public T GetComponent<T>() where T : BaseComponent, new()
        {
            return entity.GetComponent<T>();
        }

        public T GetScript<T>() where T : MonoBehaviour
        {
            return entity.GetScript<T>();
        }

        public bool OnTriggerEnter(Entity _other)
        {
            // A null other entity gives false without calling into the engine, and the same guard
            // holds for every contact query below.
            return _other != null && OnTriggerEnter_Native(entity.ID, _other.ID);
        }

        public bool OnTriggerStay(Entity _other)
        {
            return _other != null && OnTriggerStay_Native(entity.ID, _other.ID);
        }

        public bool OnTriggerExit(Entity _other)
        {
            return _other != null && OnTriggerExit_Native(entity.ID, _other.ID);
        }

        public bool OnCollisionEnter(Entity _other)
        {
            return _other != null && OnCollisionEnter_Native(entity.ID, _other.ID);
        }

        public bool OnCollisionStay(Entity _other)
        {
            return _other != null && OnCollisionStay_Native(entity.ID, _other.ID);
        }

        public bool OnCollisionExit(Entity _other)
        {
            return _other != null && OnCollisionExit_Native(entity.ID, _other.ID);
        }

        public Entity EntityGetByName(string _name)
        {
            UInt32 _ID;
            // The native lookup reports through its return value whether the name was found. On
            // failure null is returned; on success a new Entity wraps the found ID and equals any
            // other Entity of that ID.
            if (!GetEntityByName_Native(_name, out _ID))
                return null;
            return new Entity(_ID);
        }
    }
}
