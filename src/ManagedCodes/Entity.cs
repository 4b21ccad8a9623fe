/*
 * Wraps an engine entity ID so that scripts can switch the entity on or off, query or add
 * components and fetch its scripts, each through an internal call into the native engine.
 * Component objects are built on the managed side on every call and only carry a back-reference to
 * this Entity, while the native side holds the real data. Equality and hashing go by ID alone.
 */
using System;
using System.Runtime.CompilerServices;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.ManagedCodes
{
    // An entity of the engine's scene, known to the scripts by its ID: two Entity objects of one ID are the same entity.
    public class Entity
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetActive_Native(UInt32 _ID, bool _active);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private bool HasComponent_Native(UInt32 _ID, Type _type);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void AddComponent_Native(UInt32 _ID, Type _type);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private MonoBehaviour GetScript_Native(UInt32 _ID, Type _type);

        public Entity(UInt32 _ID)
        {
            ID = _ID;
        }

        public UInt32 ID { get; private set; }

        public void SetActive(bool _active)
        {
            SetActive_Native(ID, _active);
        }

        public T GetComponent<T>() where T : BaseComponent, new()
        {
            // When the native side reports no such component the result is null; otherwise it is a
            // fresh T bound to this entity, so two calls give two distinct objects.
            if (!HasComponent_Native(ID, typeof(T)))
                return null;
            return new T { entity = this };
        }

        public T AddComponent<T>() where T : BaseComponent, new()
        {
            AddComponent_Native(ID, typeof(T));
            return new T { entity = this };
        }

        // the entity's script that is a T (a subclass of T included), or null
        public T GetScript<T>() where T : MonoBehaviour
        {
            return GetScript_Native(ID, typeof(T)) as T;
        }

        public override bool Equals(object _other)
        {
            Entity other = _other as Entity;
            // A null argument, or one that is not an Entity, compares unequal.
            return !ReferenceEquals(other, null) && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(Entity _a, Entity _b)
        {
            // The reference check comes first so that Equals is never called on a null left side;
            // two nulls compare equal.
            if (ReferenceEquals(_a, null))
                return ReferenceEquals(_b, null);
            return _a.Equals(_b);
        }

        public static bool operator !=(Entity _a, Entity _b)
        {
            return !(_a == _b);
        }
    }
}
