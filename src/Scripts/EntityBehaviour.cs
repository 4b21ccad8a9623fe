/*
 * Base behaviour for game entities. Init caches the entity's animation and rigid body components,
 * and Behaviour then turns an action code into movement. Only the left and right moves act: each
 * plays the walk animation and sets a sideways force, and every other code leaves the entity as it
 * was.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class EntityBehaviour : MonoBehaviour
    {
        protected AnimationComponent anim;

        protected RigidBody rigidBody;

        /// <summary>
        /// Defaults to Entity unless set otherwise.
        /// </summary>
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

        // the actions that Behaviour(act) is given, as PlayerManager sends them (the order of Actions)
        public const int JUMP = (int)Actions.moveUp;
        /// <summary>
        /// Each code is the enum position of its action, so MOVE_LEFT is 1, MOVE_RIGHT is 3 and
        /// IDLE is 8. Reordering Actions changes every code.
        /// </summary>
        public const int MOVE_LEFT = (int)Actions.moveLeft;
        public const int SWITCH_DOWN = (int)Actions.moveDown;
        public const int MOVE_RIGHT = (int)Actions.moveRight;
        public const int TRY_POSSESS = (int)Actions.interact;
        public const int UNPOSSESS = (int)Actions.holdInteract;
        public const int SWITCH = (int)Actions.swap;
        public const int SWITCH_UP = (int)Actions.special;
        public const int IDLE = (int)Actions.NULL;

        /// <summary>
        /// Must run before Behaviour, which dereferences both cached components.
        /// </summary>
        public override void Init()
        {
            //Initializing the Components.
            anim = GetComponent<AnimationComponent>();
            rigidBody = GetComponent<RigidBody>();
        }

        public override void Update()
        {
        }

        /// <summary>
        /// Codes other than MOVE_LEFT and MOVE_RIGHT match no case, so the last force and animation
        /// state stay as they were.
        /// </summary>
        public virtual void Behaviour(int act) 
        {
            switch (act)
            {
                case MOVE_LEFT:
                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;
                    // Assigning the force replaces whatever force was set before rather than
                    // adding to it.
                    rigidBody.force = new Vector2D(-5f, 0f);
                    break;
                case MOVE_RIGHT:
                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;
                    rigidBody.force = new Vector2D(5f, 0f);
                    break;
            }
        }
    }
}
