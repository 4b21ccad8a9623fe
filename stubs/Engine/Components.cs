// Stand-in for the game's C++ engine (not here): the components that it keeps per entity.
// A field's name is the name that the scene file and the printed state use; the internal calls read and write it.
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace EngineStandIn
{
    public class ComponentData
    {
        public bool active = true;
    }

    public class TransformData : ComponentData
    {
        public Vector2D translate;
        public float rotation;
        public Vector2D scale = new Vector2D(1, 1);
    }

    public class RigidBodyData : ComponentData
    {
        public Vector2D velocity;
        public Vector2D force;
        public float drag;
        public float mass = 1;
        public bool useGravity;
    }

    public class BoxColliderData : ComponentData
    {
        public Vector2D size = new Vector2D(1, 1);
        public Vector2D offset;
        public bool isTrigger;
    }

    public class SpriteComponentData : ComponentData
    {
        public float r = 1, g = 1, b = 1, a = 1;
        public bool flipX;
    }

    public class AnimationComponentData : ComponentData
    {
        public ANIMATION_STATE animation_state;
        public bool is_playing;
        public int current_frame;
        public int max_frame = 1;
    }

    public class CameraComponentData : ComponentData
    {
        public Vector3D position;
        public float zoom = 1;
        public bool zoomedIn;
    }

    public class ParticleComponentData : ComponentData
    {
        public float lifeTime;
    }

    public enum UIState { Default, Hovered, Clicked }

    public class UIComponentData : ComponentData
    {
        public UIState state;
    }

    public class AudioComponentData : ComponentData
    {
    }
}
