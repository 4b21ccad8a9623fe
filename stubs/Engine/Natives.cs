// Stand-in for the game's C++ engine (not here): it answers the scripts' [MethodImpl(InternalCall)] ..._Native
// calls, as the engine did, by registering managed functions with the Mono runtime that runs them.
// Register() must run before Mono compiles any script method that makes such a call.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace EngineStandIn
{
    public static unsafe class Natives
    {
        [DllImport("__Internal")] static extern void mono_add_internal_call(string name, IntPtr method);
        [DllImport("__Internal")] static extern IntPtr mono_string_to_utf8(IntPtr monoString);
        [DllImport("__Internal")] static extern IntPtr mono_string_new(IntPtr domain, string text);
        [DllImport("__Internal")] static extern IntPtr mono_domain_get();
        [DllImport("__Internal")] static extern IntPtr mono_reflection_type_get_type(IntPtr reflectionType);
        [DllImport("__Internal")] static extern IntPtr mono_type_get_name(IntPtr monoType);
        [DllImport("__Internal")] static extern IntPtr mono_gchandle_get_target(uint handle);

        delegate void VectorCall(uint id, Vector2D* value);
        delegate void Vector3Call(uint id, Vector3D* value);
        delegate void FloatCall(uint id, float* value);
        delegate void BoolCall(uint id, byte* value);
        delegate void IntCall(uint id, int* value);
        delegate void StateCall(uint id, ANIMATION_STATE* value);
        delegate void ColorCall(uint id, float* r, float* g, float* b, float* a);
        delegate void IdCall(uint id);
        delegate void IdStringCall(uint id, IntPtr text);
        delegate void IdFlagCall(uint id, byte flag);
        delegate void IdFlagTypeCall(uint id, byte flag, IntPtr type);
        delegate byte IdTypeQuery(uint id, IntPtr type);
        delegate void IdTypeCall(uint id, IntPtr type);
        delegate IntPtr IdTypeObject(uint id, IntPtr type);
        delegate byte PairQuery(uint id, uint other);
        delegate byte NameQuery(IntPtr name, uint* id);
        delegate byte KeyQuery(short key);
        delegate void TimeCall(double* deltaTime);
        delegate IntPtr StringQuery();
        delegate void StringCall(IntPtr text);
        delegate void Call();

        static readonly List<Delegate> kept = new List<Delegate>(); // the runtime holds only their pointers
        static bool registered;

        static Engine E { get { return Engine.Current; } }

        static void Add(string method, Delegate call)
        {
            kept.Add(call);
            mono_add_internal_call("CSharpScripts." + method, Marshal.GetFunctionPointerForDelegate(call));
        }

        static string Text(IntPtr monoString)
        {
            return Marshal.PtrToStringAnsi(mono_string_to_utf8(monoString));
        }

        // "CSharpScripts.ManagedCodes.Components.Transform" -> "Transform"
        static string TypeName(IntPtr reflectionType, bool full = false)
        {
            string name = Marshal.PtrToStringAnsi(mono_type_get_name(mono_reflection_type_get_type(reflectionType)));
            return full ? name : name.Substring(name.LastIndexOf('.') + 1);
        }

        // the entity's component of that kind; a loose one where the entity (of an unloaded scene) or the component is gone
        static ComponentData Component(uint id, string kind)
        {
            ComponentData component;
            EntityData entity = E.Scene.Find(id);
            if (entity != null && entity.Components.TryGetValue(kind, out component))
                return component;
            return Scene.NewComponent(kind);
        }

        static object Read(uint id, string kind, string field)
        {
            ComponentData component = Component(id, kind);
            return component.GetType().GetField(field).GetValue(component);
        }

        static void Write(uint id, string kind, string field, object value)
        {
            ComponentData component = Component(id, kind);
            component.GetType().GetField(field).SetValue(component, value);
        }

        static void Vector(string type, string name, string kind, string field)
        {
            Add("ManagedCodes.Components." + type + "::Get" + name + "_Native", (VectorCall)((id, v) => *v = (Vector2D)Read(id, kind, field)));
            Add("ManagedCodes.Components." + type + "::Set" + name + "_Native", (VectorCall)((id, v) => Write(id, kind, field, *v)));
        }

        static void Float(string type, string name, string kind, string field)
        {
            Add("ManagedCodes.Components." + type + "::Get" + name + "_Native", (FloatCall)((id, v) => *v = (float)Read(id, kind, field)));
            Add("ManagedCodes.Components." + type + "::Set" + name + "_Native", (FloatCall)((id, v) => Write(id, kind, field, *v)));
        }

        static void Bool(string type, string name, string kind, string field)
        {
            Add("ManagedCodes.Components." + type + "::Get" + name + "_Native", (BoolCall)((id, v) => *v = (bool)Read(id, kind, field) ? (byte)1 : (byte)0));
            Add("ManagedCodes.Components." + type + "::Set" + name + "_Native", (BoolCall)((id, v) => Write(id, kind, field, *v != 0)));
        }

        public static void Register()
        {
            if (registered)
                return;
            registered = true;

            Vector("Transform", "Transform", "Transform", "translate");
            Float("Transform", "Rotation", "Transform", "rotation");
            Vector("Transform", "Scale", "Transform", "scale");

            Vector("RigidBody", "Velocity", "RigidBody", "velocity");
            Vector("RigidBody", "Force", "RigidBody", "force");
            Float("RigidBody", "Drag", "RigidBody", "drag");
            Float("RigidBody", "Mass", "RigidBody", "mass");
            Bool("RigidBody", "UsedGravity", "RigidBody", "useGravity");

            Bool("BoxCollider", "IsTriggerBox", "BoxCollider", "isTrigger");

            Bool("SpriteComponent", "FlipX", "SpriteComponent", "flipX");
            Float("SpriteComponent", "ColorA", "SpriteComponent", "a");
            Add("ManagedCodes.Components.SpriteComponent::SetSpriteColor_Native", (ColorCall)((id, r, g, b, a) =>
            {
                var sprite = (SpriteComponentData)Component(id, "SpriteComponent");
                sprite.r = *r; sprite.g = *g; sprite.b = *b; sprite.a = *a;
            }));

            Float("CameraComponent", "CameraZoom", "CameraComponent", "zoom");
            Bool("CameraComponent", "CameraZoomedIn", "CameraComponent", "zoomedIn");
            Add("ManagedCodes.Components.CameraComponent::GetCameraPosition_Native", (Vector3Call)((id, v) => *v = (Vector3D)Read(id, "CameraComponent", "position")));
            Add("ManagedCodes.Components.CameraComponent::SetCameraPosition_Native", (Vector3Call)((id, v) => Write(id, "CameraComponent", "position", *v)));

            Float("ParticleComponent", "LifeTime", "ParticleComponent", "lifeTime");

            Add("ManagedCodes.Components.UIComponent::SetToDefault_Native", (IdCall)(id => Write(id, "UIComponent", "state", UIState.Default)));
            Add("ManagedCodes.Components.UIComponent::SetToHovered_Native", (IdCall)(id => Write(id, "UIComponent", "state", UIState.Hovered)));
            Add("ManagedCodes.Components.UIComponent::SetToClicked_Native", (IdCall)(id => Write(id, "UIComponent", "state", UIState.Clicked)));

            // a different state starts its animation over
            Add("ManagedCodes.Components.AnimationComponent::GetAnimationState_Native", (StateCall)((id, v) => *v = (ANIMATION_STATE)Read(id, "AnimationComponent", "animation_state")));
            Add("ManagedCodes.Components.AnimationComponent::SetAnimationState_Native", (StateCall)((id, v) =>
            {
                var anim = (AnimationComponentData)Component(id, "AnimationComponent");
                if (anim.animation_state != *v)
                    anim.current_frame = 0;
                anim.animation_state = *v;
            }));
            Bool("AnimationComponent", "IsPlaying", "AnimationComponent", "is_playing");
            Add("ManagedCodes.Components.AnimationComponent::GetCurrentFrame_Native", (IntCall)((id, v) => *v = (int)Read(id, "AnimationComponent", "current_frame")));
            Add("ManagedCodes.Components.AnimationComponent::SetCurrentFrame_Native", (IntCall)((id, v) => Write(id, "AnimationComponent", "current_frame", *v)));
            Add("ManagedCodes.Components.AnimationComponent::GetMaxFrame_Native", (IntCall)((id, v) => *v = (int)Read(id, "AnimationComponent", "max_frame")));

            Add("ManagedCodes.Components.AudioComponent::PlaySFX_Native", (IdStringCall)((id, name) => E.Print(E.NameOf(id) + " PlaySFX \"" + Text(name) + "\"")));
            Add("ManagedCodes.Components.AudioComponent::StopAllSFX_Native", (IdCall)(id => E.Print(E.NameOf(id) + " StopAllSFX")));

            Add("ManagedCodes.Components.BaseComponent::SetComponentActive_Native", (IdFlagTypeCall)((id, active, type) => Component(id, TypeName(type)).active = active != 0));

            Add("Debug::Log_Native", (StringCall)(text => E.Print("Log: " + Text(text))));
            Add("Debug::Error_Native", (StringCall)(text => E.Print("Error: " + Text(text))));

            Add("ManagedCodes.Entity::SetActive_Native", (IdFlagCall)((id, active) =>
            {
                EntityData entity = E.Scene.Find(id);
                if (entity != null)
                    entity.Active = active != 0;
            }));
            Add("ManagedCodes.Entity::HasComponent_Native", (IdTypeQuery)((id, type) =>
                E.Scene.Find(id)?.Components.ContainsKey(TypeName(type)) == true ? (byte)1 : (byte)0));
            Add("ManagedCodes.Entity::AddComponent_Native", (IdTypeCall)((id, type) =>
            {
                EntityData entity = E.Scene.Find(id);
                if (entity != null && !entity.Components.ContainsKey(TypeName(type)))
                    entity.Components[TypeName(type)] = Scene.NewComponent(TypeName(type));
            }));
            // the entity's script that is a T, base classes included
            Add("ManagedCodes.Entity::GetScript_Native", (IdTypeObject)((id, type) =>
            {
                EntityData entity = E.Scene.Find(id);
                Type wanted = typeof(MonoBehaviour).Assembly.GetType(TypeName(type, true));
                for (int i = 0; entity != null && wanted != null && i < entity.Scripts.Count; ++i)
                    if (wanted.IsInstanceOfType(entity.Scripts[i]))
                        return mono_gchandle_get_target((uint)GCHandle.ToIntPtr(entity.ScriptHandles[i]));
                return IntPtr.Zero;
            }));

            foreach (Contact kind in Enum.GetValues(typeof(Contact)))
                Add("ManagedCodes.MonoBehaviour::" + kind + "_Native", (PairQuery)((id, other) => E.Contacts.Has(kind, id, other) ? (byte)1 : (byte)0));
            Add("ManagedCodes.MonoBehaviour::GetEntityByName_Native", (NameQuery)((name, id) =>
            {
                EntityData entity = E.Scene.Find(Text(name));
                *id = entity == null ? 0 : entity.ID;
                return entity == null ? (byte)0 : (byte)1;
            }));

            Add("ManagedCodes.Input::IsKeyPressed_Native", (KeyQuery)(key => E.Keys.Held(E.Frame, key) ? (byte)1 : (byte)0));
            Add("ManagedCodes.Input::IsKeyTriggered_Native", (KeyQuery)(key => E.Keys.Held(E.Frame, key) && !E.Keys.Held(E.Frame - 1, key) ? (byte)1 : (byte)0));
            Add("ManagedCodes.Input::IsKeyReleased_Native", (KeyQuery)(key => !E.Keys.Held(E.Frame, key) && E.Keys.Held(E.Frame - 1, key) ? (byte)1 : (byte)0));

            Add("ManagedCodes.Time::GetDeltaTime_Native", (TimeCall)(dt => *dt = E.Scene.DeltaTime));

            Add("ManagedCodes.SceneManager::GetSceneName_Native", (StringQuery)(() => mono_string_new(mono_domain_get(), E.Scene.Name)));
            Add("ManagedCodes.SceneManager::ChangeScene_Native", (StringCall)(name => E.ChangeScene(Text(name))));
            Add("ManagedCodes.SceneManager::ExitApplication_Native", (Call)(() => E.ExitApplication()));
        }
    }
}
