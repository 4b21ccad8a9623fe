/*
 * Controls the player character. Behaviour turns input actions into walking, jumping, door travel
 * and a possession attempt. Update advances the jump, fall, possession, death animation and
 * invulnerability flashing each frame. Possession plays ACTION_FOUR, then ACTION_FIVE once a
 * non-withered guard is within 2 units; after ACTION_FIVE ends, gravity is off and possessedEntity
 * holds the guard, which blocks all input here until Unpossess. Health starts at 3 and reaching 0
 * sets wither. The camera script must be set before knockback or a successful possession.
 */
using System;
using System.Collections.Generic;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class PlayerBehaviour : EntityBehaviour
    {
        public enum PlayerState
        {
            Exposed, Hiding
        }

        /// <summary>
        /// SetPlayerState stores this value. Its switch takes no action for either state.
        /// </summary>
        public PlayerState currentState = PlayerState.Exposed;
        
        /// <summary>
        /// While this is non-null, Behaviour ignores every action, so control rests with the guard.
        /// </summary>
        private Entity possessedEntity = null;
        /// <summary>
        /// While true, Update runs Possess instead of Jump and CheckFalling.
        /// </summary>
        private bool tryPossess = false;
        /// <summary>
        /// Ensures the tongue sound plays once per possession attempt. It is cleared when a failed
        /// attempt ends.
        /// </summary>
        private bool tryPossessSound = false;
        private Transform transform = null;
        private BoxCollider col = null;
        private bool isJumping = false;
        private bool isFalling = false;
        /// <summary>
        /// Holds the previous frame's velocity. Jump and CheckFalling compare against it to detect
        /// when a fall starts and when a landing happens.
        /// </summary>
        private Vector2D prevSpeed = Vector2D.zero();
        private float JUMP_FORCE = 100.0f;   
        public float m_jumpSpeed = 30;
        /// <summary>
        /// Time since the current jump or fall began. Jump and CheckFalling share it, and each
        /// resets it to 0 when its phase ends.
        /// </summary>
        private float m_currentJumpTime = 0.0f;
        private float m_currentJumpForce = 0.0f;
        private float m_jumpHeight = 2;
        public float m_jumpHalfTime = 0.25f;
        private float m_airTime = 0.0f;
        private float m_jumpHalfDistance = 1.5f;
        /// <summary>
        /// Init overwrites this with -m_jumpSpeed / m_jumpHalfTime. The defaults give -30 / 0.25 =
        /// -120, so a jump starting at speed 30 stops rising after 0.25 s.
        /// </summary>
        public float m_variableGravity = 0;
        public float MOVE_FORCE = 2.5f;
        public float SPEED_CAP = 20 ;
        /// <summary>
        /// Records the last horizontal direction. Reversing divides x velocity by 5 before the new
        /// push is added.
        /// </summary>
        private bool m_moveRight = false;
        public bool nearDoor = false;
        /// <summary>
        /// Used as the teleport destination when TRY_POSSESS is pressed while nearDoor is true.
        /// </summary>
        public Vector2D nextDoorPos = Vector2D.zero();
        public Entity m_VignetteHitCountOne;
        public Entity m_VignetteHitCountTwo;
        public Entity possessedGuard;
        public Entity Guard1;
        public Entity Guard2;
        public Entity Guard3;

        //check if currently possessing
        private bool possessedState = false;

        //check if player is dead, used for restart
        public bool wither = false;
        /// <summary>
        /// True while the death animation plays. Update then skips movement and sets dead on the
        /// last frame.
        /// </summary>
        private bool withering = false;
        public bool dead = false;

        /// <summary>
        /// Filled once in Init. Only the guards listed here can be possessed.
        /// </summary>
        private List<Entity> guards = new List<Entity>();
        private SpriteComponent sprite = null;

        //PLAYER STATS
        private int health;
        private const int DEFAULT_HEALTH = 3;
        
        // IFrame
        private bool iFrameActive = false;
        private const float iFrameDuration = 3.0f; //3 seconds
        /// <summary>
        /// Starting at the full duration means no flashing happens until DamagePlayer resets this
        /// timer to 0.
        /// </summary>
        private float iFrameTimer = iFrameDuration;

        private const float iFrameFlashDuration = 0.2f; //0.2 seconds
        /// <summary>
        /// With a 0.2 s step, the sprite shows for 0.2 s and hides for 0.2 s, repeating.
        /// </summary>
        private float iFrameFlashTimer = iFrameFlashDuration;

        /// <summary>
        /// Keeps the IDLE action from zeroing x velocity so a knockback push is not cancelled.
        /// Moving or the end of the invulnerability frames clears it.
        /// </summary>
        private bool isKnockBack = false;

        // audio
        private AudioComponent audioComponent;

        //cam stuff
        private CameraComponent camComponent;
        private CameraScript camScript;

        // Godmode
        private bool godMode = false;

        public override void Init()
        {
            base.Init();
            entityType = EntityType.Player;
            transform = GetComponent<Transform>();
            col = GetComponent<BoxCollider>();
            sprite = GetComponent<SpriteComponent>();

            audioComponent = GetComponent<AudioComponent>();

            // Guard1 must be assigned. Guard2 may be null.
            if(Guard1.GetScript<GuardBehaviour>() != null)
                guards.Add(Guard1);
            if(Guard2 != null)
                if(Guard2.GetScript<GuardBehaviour>() != null)
                    guards.Add(Guard2);

            health = DEFAULT_HEALTH;
            
            // Derived from the jump settings so that rising speed reaches 0 exactly at
            // m_jumpHalfTime.
            m_variableGravity = -m_jumpSpeed/m_jumpHalfTime;
        }

        public void SetCamComponent(CameraComponent newCamComponent)
        {
            camComponent = newCamComponent;
        }

        public void SetCamScript(CameraScript newCamScript)
        {
            camScript = newCamScript;
        }

        public override void Update()
        {
            base.Update();
            //if not withering
            if (!withering)
            {
                if (tryPossess)
                {
                    Possess();
                }
                else
                {
                    Jump();
                    CheckFalling();
                }       
            }
            else
            {
                // The death animation runs to its last frame, then stops and sets dead for the
                // restart logic.
                if (this.anim.current_frame == this.anim.max_frame - 1)
                {
                    this.anim.is_playing = false;
                    dead = true;
                    withering = false;
                }
            }

            // Traced from a hit that sets both timers to 0: alpha is 1 up to 0.2 s, 0 up to 0.4 s,
            // and then the flash timer wraps to 0. Once iFrameTimer passes 3 s the sprite is made
            // opaque and the knockback flag is cleared.
            if (iFrameActive)
            {
                //tick iframe
                if (iFrameTimer <= iFrameDuration)
                {
                    iFrameTimer += (float)Time.deltaTime;
                    iFrameFlashTimer += (float)Time.deltaTime;

                    if (iFrameFlashTimer < iFrameFlashDuration)
                    {
                        this.GetComponent<SpriteComponent>().a = 1.0f;
                    }
                    else if(iFrameFlashTimer < iFrameFlashDuration * 2)
                    {
                        this.GetComponent<SpriteComponent>().a = 0.0f;
                    }

                    if (iFrameFlashTimer > iFrameFlashDuration* 2)
                        iFrameFlashTimer = 0.0f;
                }
                else
                {
                    this.GetComponent<SpriteComponent>().a = 1.0f;
                    iFrameActive = false;
                    isKnockBack = false;
                }
            }

            Cheats();
        }

        public override void Behaviour(int act)
        {
            // All input is ignored while a guard is possessed, while no rigid body exists, or
            // while withering.
            if (this.possessedEntity == null && rigidBody != null)
            {
                if (!withering)
                {
                    switch (act)
                    {
                        case MOVE_LEFT:
                            //check for idle animation, isJumping and isFalling check
                            if (!isJumping && !isFalling && !tryPossess)
                            {
                                anim.animation_state = ANIMATION_STATE.WALK;
                                anim.is_playing = true;
                            }
                            // For example, moving right at x velocity 20 and then pressing left
                            // first cuts the speed to 4.
                            if (m_moveRight) //slide effect
                            {
                                rigidBody.velocity = new Vector2D(rigidBody.velocity.x / 5, rigidBody.velocity.y);
                                m_moveRight = false;
                            }
                            // Acceleration per frame is MOVE_FORCE / mass * deltaTime. With mass 1
                            // and a 0.016 s frame that is 0.04. It is added only while the result
                            // stays above -SPEED_CAP.
                            Vector2D moveForceLeft = new Vector2D(-MOVE_FORCE / rigidBody.mass * (float)Time.deltaTime, 0.0f);
                           
                            if (rigidBody.velocity.x + moveForceLeft.x > -SPEED_CAP)
                            {
                                rigidBody.velocity = rigidBody.velocity + moveForceLeft;

                                if (rigidBody.velocity.x < -SPEED_CAP)
                                {
                                    rigidBody.velocity = new Vector2D(-SPEED_CAP, rigidBody.velocity.y);
                                }
                            }

                            sprite.flipX = true; //flip
                            isKnockBack = false;
                            break;

                        case MOVE_RIGHT:
                            //check for idle animation, isJumping and isFalling check
                            if (!isJumping && !isFalling && !tryPossess)
                            {
                                anim.animation_state = ANIMATION_STATE.WALK;
                                anim.is_playing = true;
                            }
                            if (!m_moveRight) //slide effect
                            {
                                rigidBody.velocity = new Vector2D(rigidBody.velocity.x / 5, rigidBody.velocity.y);
                                m_moveRight = true;
                            }

                            Vector2D moveForceRight = new Vector2D(MOVE_FORCE / rigidBody.mass * (float)Time.deltaTime, 0.0f);

                            // Same rule mirrored for the right side: acceleration stops once it
                            // would reach SPEED_CAP.
                            if (rigidBody.velocity.x + moveForceRight.x < SPEED_CAP)
                            {             
                                rigidBody.velocity = rigidBody.velocity + moveForceRight;

                                if (rigidBody.velocity.x > SPEED_CAP)
                                {
                                    rigidBody.velocity = new Vector2D(SPEED_CAP, rigidBody.velocity.y);
                                }                           
                            }

                            sprite.flipX = false; //flip
                            isKnockBack = false;
                            break;

                        case JUMP:
                            // A jump can start only from the ground and outside a possession
                            // attempt. Jump then drives the vertical velocity on later Updates.
                            if (!isJumping && !isFalling && !tryPossess)
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_ONE;
                                anim.is_playing = true;
                                audioComponent.PlaySFX("Jump");
                                isJumping = true;
                                prevSpeed = rigidBody.velocity;
                            }
                            break;

                        case TRY_POSSESS:
                            // Near a door this action teleports the player and clears nearDoor
                            // instead of starting a possession.
                            if(nearDoor)
                            {
                                GetComponent<Transform>().translate = nextDoorPos;
                                nearDoor = !nearDoor;
                            }
                            else if (!isJumping && !isFalling && !tryPossess && !nearDoor)
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_FOUR;
                                anim.is_playing = true;
                                tryPossess = true;
                            }
                            break;

                        case UNPOSSESS:
                            if (this.possessedEntity != null)
                            {
                                Unpossess();
                            }
                            break;

                        case SWITCH_UP:
                            break;

                        case SWITCH_DOWN:
                            break;

                        case SWITCH:
                            break;
                        
                        case IDLE:
                            // Horizontal motion stops only on the ground. ACTION_FOUR and
                            // ACTION_FIVE are left in place so a possession animation in progress
                            // keeps playing.
                            if (!isJumping && !isFalling && !tryPossess)
                            {
                                Vector2D velocity = rigidBody.velocity;
                                velocity.x = 0;
                                if(!isKnockBack)
                                    rigidBody.velocity = velocity;
                                if (this.anim.animation_state != ANIMATION_STATE.ACTION_FOUR && this.anim.animation_state != ANIMATION_STATE.ACTION_FIVE)
                                {
                                    anim.animation_state = ANIMATION_STATE.IDLE;
                                    anim.is_playing = true;
                                }
                            }
                            
                            break;


                        default:
                            break;
                    }
                }           
            }
        }

        /// <summary>
        /// A fall starts when y velocity is negative and lower than on the last frame. For falls
        /// not started by a jump, y velocity is then set to m_variableGravity times elapsed time;
        /// with defaults, 0.1 s gives -12. The fall ends when y velocity rises or hits 0.
        /// </summary>
        private void CheckFalling()
        {
            //apply variable gravity for falling effect
            if (rigidBody.velocity.y < 0 && prevSpeed.y > rigidBody.velocity.y && !isFalling)
            {
                isFalling = true;
                if(this.anim.animation_state != ANIMATION_STATE.ACTION_TWO)
                {
                    this.anim.animation_state = ANIMATION_STATE.ACTION_TWO;
                }                    
            }
            if (isFalling && !isJumping)
            {
                m_currentJumpTime += (float)Time.deltaTime;
                if (rigidBody.velocity.y > prevSpeed.y || rigidBody.velocity.y == 0)
                {
                    isFalling = false;
                    if(this.anim.animation_state != ANIMATION_STATE.ACTION_THREE)
                    {
                        this.anim.animation_state = ANIMATION_STATE.ACTION_THREE;
                        m_currentJumpTime = 0.0f;
                    }                   
                }
                else
                {
                    rigidBody.velocity = new Vector2D(rigidBody.velocity.x, m_variableGravity * m_currentJumpTime);
                    // The cap scales the whole vector, so horizontal speed shrinks too when the
                    // combined speed exceeds SPEED_CAP.
                    if (Vector2D.Magnitude(rigidBody.velocity) > SPEED_CAP)
                        rigidBody.velocity = rigidBody.velocity * SPEED_CAP / Vector2D.Magnitude(rigidBody.velocity);
                }
            }
            // Stored after the checks so the next frame compares against this frame's final
            // velocity.
            prevSpeed = rigidBody.velocity;
            if(this.anim.animation_state == ANIMATION_STATE.ACTION_TWO || this.anim.animation_state == ANIMATION_STATE.ACTION_THREE)
            {
                if (this.anim.current_frame == this.anim.max_frame - 1)
                {
                    this.anim.is_playing = false;
                }
            }
           
        }

        /// <summary>
        /// The jump phase follows the animation state. While rising in ACTION_ONE, y velocity is
        /// m_jumpSpeed plus gravity times time; with defaults that is 18 at 0.1 s, 0 at 0.25 s and
        /// -30 at 0.5 s, before the SPEED_CAP limit. ACTION_TWO waits for y velocity to rise
        /// against the last frame. ACTION_THREE ends the jump.
        /// </summary>
        private void Jump()
        {
            if(isJumping)
            {
                m_currentJumpTime += (float)Time.deltaTime;
                switch (anim.animation_state)
                {
                    case ANIMATION_STATE.ACTION_ONE:
                        {
                            //check for trigger of action two
                            if (m_currentJumpTime >= m_jumpHalfTime)
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_TWO;
                                anim.is_playing = true;
                            }

                            //velocity
                            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, m_jumpSpeed + m_variableGravity * m_currentJumpTime);
                            if (Vector2D.Magnitude(rigidBody.velocity) > SPEED_CAP)
                                rigidBody.velocity = rigidBody.velocity * SPEED_CAP / Vector2D.Magnitude(rigidBody.velocity);
                            break;
                        }
                    case ANIMATION_STATE.ACTION_TWO:
                        {
                            if (rigidBody.velocity.y > prevSpeed.y)
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_THREE;
                                anim.is_playing = true;
                            }
                            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, m_jumpSpeed + m_variableGravity * m_currentJumpTime);
                            if (Vector2D.Magnitude(rigidBody.velocity) > SPEED_CAP)
                                rigidBody.velocity = rigidBody.velocity * SPEED_CAP / Vector2D.Magnitude(rigidBody.velocity);
                            break;
                        }
                    case ANIMATION_STATE.ACTION_THREE:
                        {
                            // The jump ends when y velocity stops decreasing or is 0. Clearing
                            // isFalling here keeps CheckFalling from continuing the same descent.
                            if (rigidBody.velocity.y >= prevSpeed.y || rigidBody.velocity.y == 0)
                            {
                                isJumping = false;
                                if (isFalling)
                                {
                                    isFalling = false;
                                }
                                m_currentJumpTime = 0.0f;
                                rigidBody.velocity = new Vector2D(rigidBody.velocity.x, 0); //for jump demo
                                Debug.Log("stopped jump");
                            }
                            break;
                        }
                }

                if (this.anim.current_frame == this.anim.max_frame - 1)
                {
                    this.anim.is_playing = false;
                }

                // CheckFalling runs after this in the same Update and overwrites prevSpeed again.
                prevSpeed = rigidBody.velocity;
            }
        }

        /// <summary>
        /// Damage is ignored during invulnerability frames. In god mode health is unchanged, but
        /// the vignette switch and invulnerability frames still run. Traced from full health: 3→2
        /// shows the first vignette, 2→1 swaps it for the second, and 1→0 sets wither and skips the
        /// invulnerability frames.
        /// </summary>
        public void DamagePlayer(Vector2D dir)
        {
            if (!iFrameActive)
            {
                if (!godMode)
                {
                    health--;
                    ApplyKnockback(dir);
                }
                
                //apply vignetting
                switch (health)
                {
                    case 2:
                        //vignette the heart
                        m_VignetteHitCountOne.SetActive(true);
                        break;
                    case 1:
                        m_VignetteHitCountOne.SetActive(false);
                        m_VignetteHitCountTwo.SetActive(true);
                        break;
                    case 0:
                        //game over    
                        wither = true;
                        break;
                    default:
                        break;
                }

                
                if (!wither)
                {
                    //reset iframe
                    iFrameActive = true;
                    iFrameTimer = 0.0f;
                    iFrameFlashTimer = 0.0f;
                }
            }
        }

        /// <summary>
        /// Runs every Update. Keys 7, 8 and 9 set health to 3, 2 and 1 with matching vignettes. O
        /// and P turn god mode on and off.
        /// </summary>
        private void Cheats()
        {
            if (Input.IsKeyPressed(Keycode.PE_KEY_7))
            {
                health = DEFAULT_HEALTH;
                m_VignetteHitCountOne.SetActive(false);
                m_VignetteHitCountTwo.SetActive(false);
            }
            if (Input.IsKeyPressed(Keycode.PE_KEY_8))
            {
                health = 2;
                m_VignetteHitCountOne.SetActive(true);
                m_VignetteHitCountTwo.SetActive(false);
            }
            if (Input.IsKeyPressed(Keycode.PE_KEY_9))
            {
                health = 1;
                m_VignetteHitCountOne.SetActive(false);
                m_VignetteHitCountTwo.SetActive(true);
            }
            //godmode
            if (Input.IsKeyPressed(Keycode.PE_KEY_O))
            {
                godMode = true;
            }
            if (Input.IsKeyPressed(Keycode.PE_KEY_P))
            {
                godMode = false;
            }
        }

        /// <summary>
        /// Restores full health and clears both damage vignettes, matching the key-7 cheat.
        /// </summary>
        public void FullHeal()
        {
            health = DEFAULT_HEALTH;
            m_VignetteHitCountOne.SetActive(false);
            m_VignetteHitCountTwo.SetActive(false);
        }

        /// <summary>
        /// While ACTION_FOUR plays, guards are scanned every frame. The first non-withered guard
        /// within 2 units on both axes is taken, for example dx 1.5 and dy 0.5; dx of exactly 2
        /// fails. The tongue sound plays only if at least one guard is not withered.
        /// </summary>
        private void Possess()
        {
            if (this.anim.is_playing && this.anim.animation_state == ANIMATION_STATE.ACTION_FOUR)
            {
                for (int i = 0; i < guards.Count; i++)
                {
                    if (!guards[i].GetScript<GuardBehaviour>().withered)
                    {
                        if (!tryPossessSound)
                        {
                            tryPossessSound = true;
                            audioComponent.PlaySFX("Shoot Out Tongue");
                        }

                        float xDist = Math.Abs(GetComponent<Transform>().translate.x - guards[i].GetComponent<Transform>().translate.x);
                        float yDist = Math.Abs(GetComponent<Transform>().translate.y - guards[i].GetComponent<Transform>().translate.y);

                        // On success the method returns at once so no later guard is also taken.
                        // The player's collider is switched off immediately.
                        if (xDist < 2 && yDist < 2)
                        {
                            //set to possessed
                            anim.animation_state = ANIMATION_STATE.ACTION_FIVE;
                            guards[i].GetScript<GuardBehaviour>().Possessed();
                            possessedGuard = guards[i];
                            possessedGuard.GetScript<GuardBehaviour>().SetToFullColor();
                            possessedState = true;
                            audioComponent.PlaySFX("Possess");
                            camScript.CameraShake();
                            GetComponent<BoxCollider>().SetActive(false);
                            return;
                        }
                    }
                }
                //checks if this animation action has finished playing
                if(possessedState == false)
                {
                    // When no guard was reached by frame 5 of ACTION_FOUR, the attempt ends and
                    // the player returns to idle.
                    if (this.anim.current_frame >= 5 && this.anim.animation_state == ANIMATION_STATE.ACTION_FOUR)
                    {
                        anim.current_frame = 0;
                        anim.animation_state = ANIMATION_STATE.IDLE;
                        tryPossess = false;
                        tryPossessSound = false;
                    }
                }
                
            }

            else if(this.anim.is_playing && this.anim.animation_state == ANIMATION_STATE.ACTION_FIVE)
            {
                //return to idle frame after player transforms
                if (!(this.anim.current_frame < this.anim.max_frame - 1))
                {
                    anim.current_frame = 10;
                    anim.is_playing = false;
                    possessedEntity = possessedGuard;

                    //turn off gravity for player
                    rigidBody.useGravity = false;
                    rigidBody.velocity = Vector2D.zero();
                    Debug.Log("grav removved");
                    GetComponent<BoxCollider>().SetActive(false);
                    tryPossess = false;
                }
            }
                
        }

        /// <summary>
        /// The force's x component is 100 times dir.x and the upward push is a fixed 100. For
        /// example, dir (-1, 0) gives a force of (-100, 100).
        /// </summary>
        private void ApplyKnockback(Vector2D dir)
        {
            camScript.CameraShake();
            isKnockBack = true;
            rigidBody.force = new Vector2D(100.0f * dir.x, 100.0f);
        }

        public bool GetPossessedState()
        {
            return possessedState;
        }

        public Entity GetPossessedEntity()
        {
            return possessedEntity;
        }

        /// <summary>
        /// Returns true when the possessed guard's possessed flag is false. possessedEntity must be
        /// non-null.
        /// </summary>
        public bool CheckPossessedEntity()
        {
            if (possessedEntity.GetScript<GuardBehaviour>().possessed)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Places the player at the guard's position minus the guard's facing vector. It restores
        /// the collider and gravity and clears the possession and jump flags so the next jump
        /// starts fresh. possessedEntity must be set when this is called.
        /// </summary>
        public void Unpossess()
        {
            GetComponent<BoxCollider>().SetActive(true);
            transform.translate = possessedEntity.GetComponent<Transform>().translate - possessedEntity.GetScript<GuardBehaviour>().GetFaceDir();
            rigidBody.velocity = Vector2D.zero();
            rigidBody.useGravity = true;
            anim.animation_state = ANIMATION_STATE.IDLE;
            possessedEntity.GetScript<GuardBehaviour>().SetToGrey();
            possessedState = false;
            possessedEntity = null;
            tryPossess = false;
            Debug.Log(isJumping.ToString());
            isJumping = false;
            isFalling = false;
        }

        public bool GetTryPossess()
        {
            return tryPossess;
        }

        public void SetPlayerState(PlayerState newState)
        {
            currentState = newState;

            switch (currentState)
            {
                case PlayerState.Exposed:
                    break;
                case PlayerState.Hiding:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts ACTION_EIGHT only once. Update then waits for the last frame and sets dead.
        /// </summary>
        public void Wither()
        {
            if (!withering)
            {
                this.anim.animation_state = ANIMATION_STATE.ACTION_EIGHT;
                this.anim.is_playing = true;
                withering = true;
            }
        }
    }
}
