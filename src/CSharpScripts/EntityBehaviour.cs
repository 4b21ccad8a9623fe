using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class EntityBehaviour : MonoBehaviour
    {
        protected AnimationComponent anim;

        protected RigidBody c;

        public EntityType entityType = EntityType.Entity;
        public enum EntityType
        {
            Player,
            Scientist,
            Guard,
            Entity
        }

        public enum Actions
        {
            moveUp,
            moveLeft,
            moveDown,
            moveRight,
            interact,
            holdInteract,
            swap,
            special,
            NULL
        }

        public override void Init()
        {
            //Initializing the Components.
            anim = GetComponent<AnimationComponent>();
            c = GetComponent<RigidBody>();
        }

        public override void Update()
        {
        }

        public virtual void Behaviour(int act) 
        {
            switch (act)
            {
                case (int)Actions.moveLeft:
                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;
                    c.force = new Vector2D(-5f, 0f);
                    break;
                case (int)Actions.moveRight:
                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;
                    c.force = new Vector2D(5f, 0f);
                    break;
            }
        }
    }
}
