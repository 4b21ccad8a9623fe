/*
 * Drives a scientist that can be possessed. While possessed it takes movement through the base
 * behaviour and can teleport through a door. It also decays by decayRate on every Update until it
 * withers. After withering it plays its wither animation once and holds on the last frame.
 * AIBehaviour only maps the AI state to an animation. Pressing R restores the initial state at the
 * start of Update.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class ScientistBehaviour : EntityBehaviour
    {
        public enum AIStates
        {
            IDLE, WALK, INTERACT
        }

        public AIStates currentAIState = AIStates.IDLE;

        public bool possessed = false;
        public bool nearDoor = false;
        public bool nearConsole = false;
        public Vector2D nextDoorPos = Vector2D.zero();
        public bool withered = false;
        /// <summary>
        /// Grows by decayRate on each Update while possessed. At the default 0.001, withering takes
        /// 1000 Updates, because the step does not use deltaTime.
        /// </summary>
        private float decayPercentage = 0.0f;
        public float decayRate = 0.001f;

        public override void Init()
        {
            base.Init();
            entityType = EntityType.Scientist;
        }

        public override void Update()
        {
            // Reset runs first so an R press takes effect before the wither checks in the same
            // frame.
            Reset();
            if (!withered)
            {
                if (possessed)
                {
                    Wither();
                }
            }
            else
            {              
                // The wither animation is started once. Later frames keep it until the last frame
                // and then pause there.
                if(this.anim.animation_state != ANIMATION_STATE.ACTION_EIGHT)
                {
                    this.anim.animation_state = ANIMATION_STATE.ACTION_EIGHT;
                    this.anim.is_playing = true;

                }
                else
                {
                    if (!(this.anim.current_frame < this.anim.max_frame - 1))
                    {
                        this.anim.is_playing = false;
                    }
                }
            }
           
        }

        public override void Behaviour(int act)
        {
            // Input is handled only while possessed. The base behaviour runs first, then these
            // cases.
            if (possessed)
            {
                base.Behaviour(act);

                switch (act)
                {
                    case TRY_POSSESS:
                        if (nearDoor)
                        {
                            GetComponent<Transform>().translate = nextDoorPos;
                        }
                        break;

                    case IDLE:
                        // IDLE stops the scientist unless the ACTION_TWO animation set by
                        // Possessed is playing, so that animation is not interrupted.
                        if (this.anim.animation_state != ANIMATION_STATE.ACTION_TWO)
                        {
                            anim.animation_state = ANIMATION_STATE.IDLE;
                            anim.is_playing = true;
                            rigidBody.velocity = Vector2D.zero();
                        }
                        break;
                } 
            }
        }

        public void AIBehaviour()
        {
            switch (currentAIState)
            {
                case AIStates.WALK:
                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;
                    break;
                case AIStates.INTERACT:
                    anim.animation_state = ANIMATION_STATE.ACTION_ONE;
                    anim.is_playing = true;
                    break;
                default:
                    anim.animation_state = ANIMATION_STATE.IDLE;
                    anim.is_playing = true;
                    break;
            }
        }

        public void Possessed()
        {
            // Lowers drag to 0.1 when the scientist is taken over.
            GetComponent<RigidBody>().drag = 0.1f;
            anim.animation_state = ANIMATION_STATE.ACTION_TWO;
            anim.is_playing = true;
            possessed = true;                                                                                                                                                                     
        }

        private void Wither()
        {
            decayPercentage += decayRate;

            // Withering clears possessed, so Behaviour ignores input after that.
            if(decayPercentage >= 1.0f)
            {
                withered = true;
                possessed = false;
            }
        }

        private void Reset()
        {
            if(Input.IsKeyTriggered(Keycode.PE_KEY_R))
            {
                anim.animation_state = ANIMATION_STATE.IDLE;
                anim.is_playing = true;
                possessed = false;
                nearDoor = false;
                nearConsole = false;
                withered = false;
                decayPercentage = 0.0f;
                // Restores decayRate too, since it is public and may have been changed.
                decayRate = 0.001f;
                nextDoorPos = Vector2D.zero();
            }
        }
    }
}
