/*
 * Drives a guard entity that patrols waypoint routes on its own and can be taken over by
 * possession. After the first Update loads its route, each frame does one of two things. It plays
 * the possess or unpossess animation handshake, or, for a guard never possessed, it runs
 * AIBehaviour, a state machine over AIStates covering walking, idling, alerted investigation,
 * chasing and attacking. Once possessed, acts that arrive through Behaviour move the guard
 * instead, and box-contact checks choose the push animations. m_faceDir, set by ChangeX or by the
 * move acts, feeds the sight check and kill zone placement, and AlertGuardToPoint is the outside
 * entry into the alerted state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class GuardBehaviour : EntityBehaviour
    {
        private Transform transform;
        /// <summary>
        /// Entity holding the WaypointManager script; Update, the WALK state and ChangeShift read
        /// routes from it, and the IDLE state checks its P1W2 before counting down.
        /// </summary>
        public Entity waypointManager;
        private SpriteComponent sprite;

        /// <summary>
        ///behviour 
        /// </summary>
        public enum AIStates { IDLE, WALK, CHASE, ATTACK, INTERACT, SHIFT, ALERTED, DEAD };
        /// <summary>
        /// Starts as IDLE but Init switches it to WALK; only AIBehaviour acts on it, while
        /// AlertGuardToPoint and Unpossessed also set it.
        /// </summary>
        public AIStates currentAIState = AIStates.IDLE;
        /// <summary>
        /// True from the end of the possess animation until the unpossess animation reaches frame
        /// 3; it selects the possessed animation set in Behaviour.
        /// </summary>
        public bool possessed = false;
        /// <summary>
        /// Set by Possessed and Unpossessed and cleared when the matching animation ends; while
        /// set, Update runs only the animation handshake.
        /// </summary>
        bool possessedAni = false;
        /// <summary>
        /// True during the unpossess animation and exposed through GetUnpossessing.
        /// </summary>
        bool unpossessing = false;

        /// <summary>
        /// When true, a TRY_POSSESS act teleports the guard to nextDoorPos.
        /// </summary>
        public bool nearDoor = false;
        public bool nearConsole = false;
        private Entity interactableConsole = null;
        public bool withered = false;
        private float decayPercentage = 0.0f;
        public float decayRate = 1.0f;
        /// <summary>
        /// Set at the end of the first possess animation and never cleared here; from then on
        /// AIBehaviour no longer runs, Behaviour keeps taking acts even after unpossession, and
        /// CheckChase and AlertGuardToPoint ignore this guard.
        /// </summary>
        public bool m_HasBeenPossessedBefore = false;
        //stores the next pos of the door your interacting with
        public Vector2D nextDoorPos = Vector2D.zero();

        /// <summary>
        ///patrol
        /// </summary>
        public int currentPathNO = 0;
        /// <summary>
        /// Multiplied by Time.deltaTime before it is written to velocity, so 3.0 at a 0.02 s frame
        /// gives 0.06; chase and alert movement use 1.5 times this.
        /// </summary>
        public float moveSpeed = 3.0f;
        /// <summary>
        /// Waypoints of the current route, replaced by Update, WALK and ChangeShift; nextPathIDX
        /// indexes the waypoint being walked to, and forward gives the direction in which the guard
        /// ping-pongs along the list.
        /// </summary>
        private List<Waypoint> path = new List<Waypoint>();
        private int nextPathIDX = 0;
        private bool forward = true;

        private Vector2D movement = Vector2D.zero();
        BoxCollider bCollider = null;

        /// <summary>
        ///AI Behavior
        /// </summary>

        private const double TIME_IDLE_BACK_TO_PATROL = 3.0;
        /// <summary>
        /// Waypoint countdown armed by Patrol on arrival, which sends the guard on after
        /// TIME_IDLE_BACK_TO_PATROL seconds; hasIdledOnce keeps Patrol from re-arming it while the
        /// guard stays on the same waypoint.
        /// </summary>
        private double idleToPatrolCounter = 0.0;
        private bool countdownIdleToPatrol = false;
        private bool hasIdledOnce = false;

        /// <summary>
        /// Point given to AlertGuardToPoint; the ALERTED state walks to it and then arms the alert
        /// countdown.
        /// </summary>
        private Transform alertTransform;
        private double alertBackToPatrolCounter = 0.0;
        private bool countdownAlertBackToPatrol = false;
        private const double TIME_UNTIL_BACK_TO_PATROL = 1.5;
        private const float DELAY_BEFORE_MOVING_TO_ALERTED_POINT_DURATION = 2.0f;
        /// <summary>
        /// Counts the pause before an alerted guard starts walking, during which alertedEmote is
        /// shown.
        /// </summary>
        private float delayBeforeMovingToAlertPointTimer = 0.0f;
        private bool beginMoveToAlertedPoint = false;

        /// Emote
        private const float EMOTE_OFFSET_X = 0.9f;
        private const float EMOTE_OFFSET_Y = 1.6f;
        public Entity alertedEmote;
        public Entity spottedEmote;

        /// Chasing
        private Vector2D m_faceDir = Vector2D.zero();
        public Entity m_chaseTarget = null; // store it in the constructor according to the factory.
        /// <summary>
        /// Distance within which the target is seen and kept in chase; at the 0.0 default, sight
        /// triggers only when the positions coincide.
        /// </summary>
        public float m_viewRange = 0.0f;
        public Entity m_killZone = null;
        /// <summary>
        /// Offset of the kill zone from the guard; it is multiplied by m_faceDir.x, so both
        /// components flip sign when the guard faces left.
        /// </summary>
        public Vector2D m_killZoneOffset = Vector2D.zero();
        /// <summary>
        /// Distance to the target at which a chasing guard stops and switches to ATTACK.
        /// </summary>
        public float m_killRange = 1.0f;
        private Killzone m_killZoneArea = null;
        private const float DELAY_BEFORE_CHASING_DURATION = 2.0f;
        /// <summary>
        /// Counts the spotted pause in CHASE; beginChase stays true afterwards, so a return from
        /// ATTACK to CHASE skips the pause.
        /// </summary>
        private float delayBeforeChasingTimer = 0.0f;
        private bool beginChase = false;

        /// For Box Pushing
        public Entity m_pushables = null;
        /// <summary>
        /// Set by TouchingBox while the guard is against m_pushables, and used by Behaviour to pick
        /// the push animations.
        /// </summary>
        private bool m_pushing = false;
        /// <summary>
        /// Horizontal gap to the box beyond which pushing ends once contact is lost.
        /// </summary>
        public float m_minDisToUnTouch = 0.0f;
        /// Mind control emote
        public Entity mindControlEmote;

        /// if the add behaviour func has been called for the first time
        bool firstFrame = true;

        // Start is called before the first frame update
        public override void Init()
        {
            base.Init();

            transform = GetComponent<Transform>();
            sprite = GetComponent<SpriteComponent>();

            bCollider = GetComponent<BoxCollider>();
            
            // m_killZone must already be assigned, because its Killzone script is fetched here and
            // used on every attack frame.
            m_killZoneArea = m_killZone.GetScript<Killzone>();

            entityType = EntityType.Guard;

            // The guard starts patrolling at once, but the route itself is loaded only on the
            // first Update.
            currentAIState = AIStates.WALK;
        }

        // Update is called once per frame
        public override void Update()
        {
            if (firstFrame)
            {
                // The guard is snapped onto the first waypoint and stopped, then the frame
                // returns, so AI and possession logic start on the next Update; First() throws on
                // an empty list, so the route needs at least one waypoint.
                path = waypointManager.GetScript<WaypointManager>().GetPath(currentPathNO);

                transform.translate = new Vector2D(path.First().position.x, path.First().position.y);

                rigidBody.velocity = new Vector2D(0.0f, 0.0f);

                firstFrame = false;

                return;
            }

            // Reset and UpdateEmote run on every frame after the first, even for withered or
            // possessed guards, so the R key and the emote positions work in every state.
            Reset();

            UpdateEmote();
            if (!withered)
            {
                // Any guard that is in or past possession skips AIBehaviour; only the possessedAni
                // handshake runs here, and its movement comes through Behaviour.
                if (possessed == true || possessedAni || m_HasBeenPossessedBefore)
                {
                    if (possessedAni)
                    {
                        // ACTION_TEN is the unpossess animation started by Unpossessed. possessed
                        // drops at frame 3, and on the last frame (frame 7 when max_frame is 8)
                        // the handshake ends and the guard falls back to the ACTION_FOUR idle.
                        if (anim.animation_state == ANIMATION_STATE.ACTION_TEN)
                        {
                            if (anim.current_frame == 3)
                            {
                                possessed = false;

                            }
                            if (anim.current_frame >= anim.max_frame - 1)
                            {
                                possessedAni = !possessedAni;
                                unpossessing = false;
                                anim.animation_state = ANIMATION_STATE.ACTION_FOUR;
                            }
                        }
                        // ACTION_ONE is the first possession and ACTION_SIX a later one, both
                        // started by Possessed; the guard becomes possessed only when the
                        // animation reaches its last frame, and from then on Behaviour uses the
                        // possessed animation set.
                        if (anim.animation_state == ANIMATION_STATE.ACTION_ONE || anim.animation_state == ANIMATION_STATE.ACTION_SIX)
                        {
                            if (anim.current_frame >= anim.max_frame - 1)
                            {
                                possessed = true;
                                m_HasBeenPossessedBefore = true;
                                possessedAni = !possessedAni;

                            }
                        }
                    }
                }
                else
                    AIBehaviour();
            }
        }
        public void SetToGrey()
        {
            // Tints the sprite to 40% grey at full opacity; SetToFullColor restores plain white.
            GetComponent<SpriteComponent>().SetColor(0.4f, 0.4f, 0.4f, 1.0f);
        }

        public void SetToFullColor()
        {
            GetComponent<SpriteComponent>().SetColor(1.0f, 1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Applies a player act to a guard that is or has been possessed, and any other guard
        /// ignores acts. Move acts pick the animation from two flags: pushing and possessed give
        /// ACTION_ELEVEN, pushing alone ACTION_SEVEN, possessed alone ACTION_NINE, and neither
        /// ACTION_FIVE.
        /// </summary>
        public override void Behaviour(int act)
        {
            if (possessed || m_HasBeenPossessedBefore)
            {
                // Pushing state is refreshed before the act, so the animation matches the current
                // box contact.
                TouchingBox();
                switch (act)
                {
                    case MOVE_LEFT:
                        {
                            if (m_pushing)
                            {
                                if (possessed)
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_ELEVEN;
                                }
                                else
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_SEVEN;
                                }
                            }
                            else
                            {
                                if (possessed)
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_NINE;
                                }
                                else
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_FIVE;
                                }
                            }
                            sprite.flipX = true;
                            m_faceDir = Vector2D.left();
                            // Only x is set, scaled by deltaTime: moveSpeed 3 at a 0.016 s frame
                            // gives -0.048. y is kept, so vertical motion carries on.
                            rigidBody.velocity = new Vector2D { x = (-1.0f * moveSpeed * (float)Time.deltaTime), y = rigidBody.velocity.y };
                        }
                        break;
                    case MOVE_RIGHT:
                        {
                            if (m_pushing)
                            {
                                if (possessed)
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_ELEVEN;
                                }
                                else
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_SEVEN;
                                }
                            }
                            else
                            {
                                if (possessed)
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_NINE;
                                }
                                else
                                {
                                    anim.animation_state = ANIMATION_STATE.ACTION_FIVE;
                                }
                            }
                            sprite.flipX = false;
                            m_faceDir = Vector2D.right();
                            rigidBody.velocity = new Vector2D { x = (1.0f * moveSpeed * (float)Time.deltaTime), y = rigidBody.velocity.y };
                        }
                        break;
                    case TRY_POSSESS:
                        {
                            // Teleports the guard straight to the paired door position held in
                            // nextDoorPos.
                            if (nearDoor)
                            {
                                GetComponent<Transform>().translate = nextDoorPos;
                            }
                            if (nearConsole)
                            {
                            }
                        }
                        break;
                    case IDLE:
                        {
                            // Possessed idle is ACTION_EIGHT; a formerly possessed guard uses
                            // ACTION_FOUR, the same pose the unpossess handshake ends on.
                            if (possessed)
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_EIGHT;
                            }
                            else
                            {
                                anim.animation_state = ANIMATION_STATE.ACTION_FOUR;

                            }
                            anim.is_playing = true;
                            rigidBody.velocity = new Vector2D { x = 0.0f, y = rigidBody.velocity.y };
                        }
                        break;
                    case SWITCH_DOWN:

                        break;
                }
            }

        }

        /// <summary>
        /// Runs once per frame for guards never possessed. CheckChase runs first, so a sighting in
        /// any state other than CHASE or ATTACK switches to CHASE before that state's own code runs
        /// this frame.
        /// </summary>
        public void AIBehaviour()
        {
            CheckChase();

            switch (currentAIState)
            {
                case AIStates.WALK:
                    {
                        // An empty route is reloaded, and the guard is aimed at its first
                        // waypoint.
                        if (path.Count == 0)
                        {
                            path = waypointManager.GetScript<WaypointManager>().GetPath(currentPathNO);
                            nextPathIDX = 0;

                            float vY = rigidBody.velocity.y;

                            rigidBody.velocity = Vector2D.NormalizeVector(path[nextPathIDX].position - transform.translate) * moveSpeed * (float)Time.deltaTime;

                            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);
                        }
                        // ChangeX turns the sprite along the current velocity and zeroes vertical
                        // velocity before Patrol steers.
                        ChangeX();
                        anim.animation_state = ANIMATION_STATE.WALK;
                        anim.is_playing = true;
                        Patrol();
                        // Releasing the P key moves the guard onto its change-shift route on the
                        // next frame.
                        if(Input.IsKeyReleased(Keycode.PE_KEY_P))
                        {
                            currentAIState = AIStates.SHIFT;
                        }
                    }
                    break;

                case AIStates.INTERACT:

                    anim.animation_state = ANIMATION_STATE.IDLE;
                    anim.is_playing = true;

                    break;

                case AIStates.SHIFT:

                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;

                    ChangeShift();
                    break;

                case AIStates.CHASE:

                    anim.animation_state = ANIMATION_STATE.WALK;
                    anim.is_playing = true;

                    // During the spotted pause the guard stands still with spottedEmote shown, and
                    // ACTION_TWO (which overrides the WALK set above) is held on its last frame.
                    // The pause lasts until the timer exceeds 2.0 s, about 126 frames at 0.016 s
                    // each.
                    if (delayBeforeChasingTimer > DELAY_BEFORE_CHASING_DURATION)
                    {
                        spottedEmote.SetActive(false);
                        delayBeforeChasingTimer = 0.0f;
                        beginChase = true;
                    }
                    else
                    {
                        if (!beginChase)
                        {
                            spottedEmote.SetActive(true);
                            delayBeforeChasingTimer += (float)Time.deltaTime;

                            rigidBody.velocity = Vector2D.zero();

                            anim.animation_state = ANIMATION_STATE.ACTION_TWO;

                            if (anim.current_frame == anim.max_frame - 1)
                            {
                                anim.is_playing = false;
                            }
                        }
                    }


                    // Once the pause is over, each frame goes to ChaseTarget, which may switch to
                    // ATTACK or back to WALK.
                    if (beginChase)
                    {
                        ChaseTarget();
                    }
                    break;

                case AIStates.ATTACK:

                    anim.animation_state = ANIMATION_STATE.ACTION_THREE;
                    anim.is_playing = true;

                    AttackTarget();

                    break;

                case AIStates.ALERTED:
                    {
                        // After a pause of just over two seconds with alertedEmote shown, the
                        // guard walks toward alertTransform at 1.5 times moveSpeed. Within 1.0
                        // unit of it, the guard stops, idles and arms the alert countdown.
                        if (delayBeforeMovingToAlertPointTimer > DELAY_BEFORE_MOVING_TO_ALERTED_POINT_DURATION)
                        {
                            delayBeforeMovingToAlertPointTimer = 0.0f;
                            alertedEmote.SetActive(false);
                            beginMoveToAlertedPoint = true;
                        }
                        else
                            delayBeforeMovingToAlertPointTimer += (float)Time.deltaTime;


                        if (beginMoveToAlertedPoint)
                        {
                            if (Vector2D.Magnitude(alertTransform.translate - transform.translate) >= 1.0f)
                            {
                                float vY = rigidBody.velocity.y;
                                                                
                                rigidBody.velocity = Vector2D.NormalizeVector(alertTransform.translate - transform.translate) * moveSpeed * 1.5f * (float)Time.deltaTime;

                                rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);

                                anim.animation_state = ANIMATION_STATE.WALK;
                            }
                            else
                            {
                                rigidBody.velocity = Vector2D.zero();
                                anim.animation_state = ANIMATION_STATE.IDLE;
                                currentAIState = AIStates.IDLE;
                                countdownAlertBackToPatrol = true;
                            }
                        }
                    }
                    break;

                case AIStates.IDLE:

                    // IDLE has two exits back to patrol. The alert countdown, armed on reaching an
                    // alert point, is checked first and waits over 1.5 s; otherwise the waypoint
                    // countdown waits 3 s. With neither armed, the guard idles until another
                    // method changes its state.
                    anim.animation_state = ANIMATION_STATE.IDLE;
                    /// if the guard is in the position of PATH 1W2, 
                    /// if possessed and then unpossessed, allow no idle behaviour for him otherwise it gets wack


                    if (!m_HasBeenPossessedBefore && countdownAlertBackToPatrol)
                    {
                        alertBackToPatrolCounter += Time.deltaTime;

                        if (alertBackToPatrolCounter > TIME_UNTIL_BACK_TO_PATROL)
                        {
                            countdownAlertBackToPatrol = false;
                            alertBackToPatrolCounter = 0.0;
                            ResumePatrol();
                        }
                    }
                    else if (!m_HasBeenPossessedBefore && countdownIdleToPatrol)
                    {
                        // Without P1W2 on the waypoint manager, the waypoint countdown does not
                        // advance, and the guard stays idle.
                        if (waypointManager.GetScript<WaypointManager>().P1W2 == null)
                            return;

                        idleToPatrolCounter += Time.deltaTime;

                        if (idleToPatrolCounter >= TIME_IDLE_BACK_TO_PATROL)
                        {
                            countdownIdleToPatrol = false;
                            idleToPatrolCounter = 0.0;
                            ResumePatrol();
                        }
                    }

                    break;

                default:

                    anim.animation_state = ANIMATION_STATE.IDLE;
                    anim.is_playing = true;

                    break;
            }

        }

        /// <summary>
        /// Starts possession. The guard counts as possessed only when the animation ends in Update,
        /// so possessed stays false until then; drag becomes 0.1 and both state emotes are hidden.
        /// </summary>
        public void Possessed()
        {
            GetComponent<RigidBody>().drag = 0.1f;
            GetComponent<AudioComponent>().PlaySFX("Getting Possessed");
            if (!m_HasBeenPossessedBefore)
            {
                anim.animation_state = ANIMATION_STATE.ACTION_ONE;
            }
            else
            {
                anim.animation_state = ANIMATION_STATE.ACTION_SIX;
            }
            anim.is_playing = true;
            possessedAni = true;
            unpossessing = false;

            alertedEmote.SetActive(false);
            spottedEmote.SetActive(false);
        }

        /// <summary>
        /// Starts the unpossess animation, and Update clears possessed at its frame 3.
        /// currentAIState becomes IDLE, but after a completed possession AIBehaviour does not
        /// resume, because m_HasBeenPossessedBefore stays set.
        /// </summary>
        public void Unpossessed()
        {
            GetComponent<RigidBody>().drag = 0.1f;
            GetComponent<AudioComponent>().PlaySFX("Getting Possessed");

            currentAIState = AIStates.IDLE;
            anim.animation_state = ANIMATION_STATE.ACTION_TEN;
            anim.is_playing = true;
            possessedAni = true;
            unpossessing = true;

            alertedEmote.SetActive(false);
            spottedEmote.SetActive(false);
        }
        private void Wither()
        {
            decayPercentage += (float)(decayRate * Time.deltaTime);

            if (decayPercentage >= 1.0f)
            {
                rigidBody.SetActive(false);
                GetComponent<BoxCollider>().SetActive(false);
                withered = true;
            }
        }

        /// <summary>
        /// On the R key, puts the guard back on its idle animation and clears the possession,
        /// proximity and decay values. possessedAni and m_HasBeenPossessedBefore are left
        /// untouched, so a guard that was ever possessed stays out of AI control.
        /// </summary>
        private void Reset()
        {
            if (Input.IsKeyTriggered(Keycode.PE_KEY_R))
            {
                anim.animation_state = ANIMATION_STATE.IDLE;
                anim.is_playing = true;
                possessed = false;
                nearDoor = false;
                nearConsole = false;
                withered = false;
                decayPercentage = 0.0f;
                decayRate = 0.001f;
            }
        }

        /// <summary>
        /// Keeps the emotes above the guard: with the guard at (5, 2), the alerted and spotted
        /// emotes go to (4.1, 3.6) and the mind-control emote to (5, 4.1).
        /// </summary>
        private void UpdateEmote()
        {
            // Update AI's state emote position
            alertedEmote.GetComponent<Transform>().translate = new Vector2D(GetComponent<Transform>().translate.x + -EMOTE_OFFSET_X,
                                                                        GetComponent<Transform>().translate.y + EMOTE_OFFSET_Y);

            spottedEmote.GetComponent<Transform>().translate = new Vector2D(GetComponent<Transform>().translate.x + -EMOTE_OFFSET_X,
                                                                        GetComponent<Transform>().translate.y + EMOTE_OFFSET_Y);

            mindControlEmote.GetComponent<Transform>().translate = new Vector2D(GetComponent<Transform>().translate.x,
                                                                    GetComponent<Transform>().translate.y + EMOTE_OFFSET_Y + 0.5f);
        }

        public void ToggleMindControlEmote(bool toggle)
        {
            mindControlEmote.SetActive(toggle);
        }
             
        private void ResetAlertCounterToPatrol()
        {
            countdownAlertBackToPatrol = false;
            alertBackToPatrolCounter = 0.0;
        }
       
        /// <summary>
        /// Disarms and zeroes the waypoint countdown; CheckChase calls it when a chase starts, and
        /// AttackTarget on each armed attack frame.
        /// </summary>
        private void ResetIdleToPatrol()
        {
            countdownIdleToPatrol = false;
            idleToPatrolCounter = 0.0;
        }
        /// <summary>
        /// Sight check, skipped while chasing or attacking. The target counts as seen when it is on
        /// the side m_faceDir points to and within m_viewRange. Facing (1, 0) with the target 4
        /// units to the right and a view range of 5, the signs match and 4 &lt;= 5, so the state
        /// becomes CHASE; the Alerted sound plays only on that change, since later frames are
        /// already in CHASE.
        /// </summary>
        private void CheckChase()
        {
            if (currentAIState != AIStates.ATTACK &&
                currentAIState != AIStates.CHASE &&
                !m_HasBeenPossessedBefore)
            {
                Vector2D targetToChaserDir = m_chaseTarget.GetComponent<Transform>().translate - transform.translate;

                // if in the same dir
                if (m_faceDir.x == Vector2D.NormalizeVector(new Vector2D(targetToChaserDir.x, 0)).x)
                {
                    if (Vector2D.Magnitude(targetToChaserDir) <= m_viewRange)
                    {
                        ResetIdleToPatrol();

                        //play audio once at the very start before setting changing the ai state
                        GetComponent<AudioComponent>().PlaySFX("Alerted");
                        // Alert the other AI -> Factory will handle this
                        currentAIState = AIStates.CHASE;
                    }
                }
            }
        }

        /// <summary>
        /// Steers toward path[nextPathIDX] until within 0.1 units, keeping vertical velocity. On
        /// arrival the guard stops once, enters IDLE and arms the waypoint countdown; hasIdledOnce
        /// prevents a repeat until ResumePatrol clears it.
        /// </summary>
        private void Patrol()
        {
            if (Vector2D.Magnitude(path[nextPathIDX].position - transform.translate) >= 0.1f)
            {
                float vY = rigidBody.velocity.y;

                rigidBody.velocity = Vector2D.NormalizeVector(path[nextPathIDX].position - transform.translate) * moveSpeed * (float)Time.deltaTime;

                rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);
            }
            else
            {
                if (!hasIdledOnce)
                {
                    rigidBody.velocity = Vector2D.zero();
                    currentAIState = AIStates.IDLE;
                    countdownIdleToPatrol = true;
                    hasIdledOnce = true;
                }
            }
        }

        /// <summary>
        /// Picks the next waypoint by walking the route back and forth, steers toward it and
        /// returns to WALK. With 3 waypoints, going forward from index 2 fails the check 2 + 1 &lt;
        /// 3, so the index drops to 1 and the direction reverses; going backward from index 0, it
        /// rises to 1 and turns forward again.
        /// </summary>
        private void ResumePatrol()
        {

            if (forward)
            {
                if (nextPathIDX + 1 < path.Count)
                {
                    ++nextPathIDX;
                }
                else
                {
                    --nextPathIDX;
                    forward = !forward;
                }
            }
            else
            {
                if (nextPathIDX == 0)
                {
                    ++nextPathIDX;
                    forward = !forward;
                }
                else
                {
                    --nextPathIDX;
                }

            }

            float vY = rigidBody.velocity.y;

            rigidBody.velocity = Vector2D.NormalizeVector(path[nextPathIDX].position - transform.translate) * moveSpeed * (float)Time.deltaTime;

            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);

            // Turns the sprite and m_faceDir toward the new waypoint and zeroes vertical velocity.
            ChangeX();


            currentAIState = AIStates.WALK;
            hasIdledOnce = false;
        }

        /// <summary>
        /// Alternates currentPathNO between 0 and 1 (1 becomes 2, which wraps to 0), loads the
        /// matching change-shift route and starts walking toward its first waypoint.
        /// </summary>
        private void ChangeShift()
        {
            ++currentPathNO;
            if (currentPathNO >= 2)
                currentPathNO = 0;

            path = waypointManager.GetScript<WaypointManager>().GetChangeShiftPath(currentPathNO);

            nextPathIDX = 0;
            currentAIState = AIStates.WALK;

            float vY = rigidBody.velocity.y;

            rigidBody.velocity = Vector2D.NormalizeVector(path[nextPathIDX].position - transform.translate) * moveSpeed * (float)Time.deltaTime;

            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);

        }

        /// <summary>
        /// Outside entry for sending the guard to investigate a point. The call is ignored for
        /// formerly possessed guards and while chasing or attacking. Otherwise the guard stops,
        /// turns its sprite toward the target's side and shows alertedEmote; a pending alert
        /// countdown is cancelled, and beginMoveToAlertedPoint is cleared so the ALERTED pause runs
        /// before the guard moves.
        /// </summary>
        public void AlertGuardToPoint(Transform target)
        {
            if (!m_HasBeenPossessedBefore &&
                currentAIState != AIStates.ATTACK &&
                currentAIState != AIStates.CHASE
                )
            {
                currentAIState = AIStates.ALERTED;
                beginMoveToAlertedPoint = false;
                countdownAlertBackToPatrol = false;
                // The Transform itself is stored rather than a copy of its position, and ALERTED
                // reads its translate on every frame.
                alertTransform = target;

                rigidBody.velocity = Vector2D.zero();
                anim.animation_state = ANIMATION_STATE.IDLE;

                if (target.translate.x < transform.translate.x)
                {
                    GetComponent<SpriteComponent>().flipX = true;
                }
                else
                {
                    GetComponent<SpriteComponent>().flipX = false;
                }

                alertedEmote.SetActive(true);
            }

        }

        /// <summary>
        /// On each frame the guard first moves along m_faceDir at moveSpeed. While the target is
        /// within m_viewRange, that move is replaced by a run toward the target at 1.5 times
        /// moveSpeed, and within m_killRange the guard switches to ATTACK. Losing the target sends
        /// the guard back to patrol.
        /// </summary>
        private void ChaseTarget()
        {
            rigidBody.velocity = m_faceDir * moveSpeed * (float)Time.deltaTime;

            anim.animation_state = ANIMATION_STATE.WALK;

            Transform targetTransform = m_chaseTarget.GetComponent<Transform>();

            if (!m_HasBeenPossessedBefore)
            {
                if (Vector2D.Magnitude(targetTransform.translate - transform.translate) <= m_viewRange)
                {
                    float vY = rigidBody.velocity.y;
                    // Chase logic
                    rigidBody.velocity = Vector2D.NormalizeVector(targetTransform.translate - transform.translate) * moveSpeed * 1.5f * (float)Time.deltaTime;

                    rigidBody.velocity = new Vector2D(rigidBody.velocity.x, vY);

                    ChangeX();
                    if (Vector2D.Magnitude(targetTransform.translate - transform.translate) <= m_killRange)
                    {
                        rigidBody.velocity = Vector2D.zero();
                        currentAIState = AIStates.ATTACK;
                    }
                }
                else
                {
                    // Back to old patrol path
                    // Check which is the nearest point on its current path
                    for (int i = 0; i < path.Count; ++i)
                    {
                        // Finds the nearest waypoint, with later indices winning ties because of
                        // <=. ResumePatrol then advances from it, so with nearest index 1 while
                        // going forward the guard heads for index 2.
                        if (Vector2D.Magnitude(path[i].position - transform.translate) <=
                            Vector2D.Magnitude(path[nextPathIDX].position - transform.translate))
                        {
                            nextPathIDX = i;
                        }
                    }
                    // beginChase is cleared, so the next sighting has the spotted pause again.
                    beginChase = false;
                    ResumePatrol();
                }
            }
        }

        /// <summary>
        /// Runs on every ATTACK frame, timed by the ACTION_THREE animation. The kill zone follows
        /// the guard at m_killZoneOffset mirrored by facing, so offset (1, 0.5) facing left puts it
        /// at (-1, -0.5) from the guard. Before the last frame the zone is armed on m_chaseTarget.
        /// On the last frame a miss returns to CHASE with no spotted pause, while a hit plays the
        /// shot and damages the player with the guard staying in ATTACK; either way the zone is
        /// then deactivated.
        /// </summary>
        private void AttackTarget()
        {
            // Enable the kill zone to see if the target's hp has depleted to 0 if so hit him
            m_killZoneArea.MoveKillZonetoPos(transform.translate + m_killZoneOffset * m_faceDir.x);

            // First few frame allow attack
            if (anim.current_frame != anim.max_frame - 1)
            {
                if (anim.animation_state == ANIMATION_STATE.ACTION_THREE)
                {
                    m_killZoneArea.ActivateKillZone(m_chaseTarget);
                    ResetIdleToPatrol();
                }
            }
            else
            {
                if (!m_killZoneArea.GetTargetHit())
                {
                    currentAIState = AIStates.CHASE;
                }
                else
                {
                    GetComponent<AudioComponent>().PlaySFX("Shooting");
                    m_chaseTarget.GetScript<PlayerBehaviour>().DamagePlayer(m_faceDir);
                }

                m_killZoneArea.DeactivateKillZone();
            }
        }

        /// <summary>
        /// Turns the sprite to match the sign of horizontal velocity and leaves it unchanged at
        /// zero. It then zeroes vertical velocity and sets m_faceDir to the horizontal direction.
        /// </summary>
        private void ChangeX()
        {
            if (rigidBody.velocity.x > 0)
            {
                sprite.flipX = false;
            }
            else if (rigidBody.velocity.x < 0)
            {
                sprite.flipX = true;
            }
            rigidBody.velocity = new Vector2D(rigidBody.velocity.x, 0);
            m_faceDir = Vector2D.NormalizeVector(new Vector2D(rigidBody.velocity.x, 0));
        }
        /// <summary>
        /// Stores the console the guard is near, or null once it leaves; GetInteractableConsole
        /// returns it.
        /// </summary>
        public void SetInteractableConsole(Entity newConsole)
        {
            // I am near a console
            if (newConsole != null)
            {
                interactableConsole = newConsole;
            }
            // I have left the console
            else
            {
                interactableConsole = null;
            }
        }

        public Entity GetInteractableConsole()
        {
            return interactableConsole;
        }
        public bool GetPossessedAni()
        {
            return possessedAni;
        }
        /// <summary>
        /// Decides whether the guard is pushing m_pushables. On contact, boxAngle is 180 minus the
        /// angle in degrees between straight up and the direction to the box, so 60 or more means
        /// the box is no more than 30 degrees below horizontal. A box level with the guard gives
        /// 180 - 90 = 90 and counts as pushing; one at offset (1, -1) gives 180 - 135 = 45, so
        /// standing on a box does not.
        /// </summary>
        private void TouchingBox()
        {

            if (OnCollisionEnter(m_pushables) || OnCollisionStay(m_pushables))
            {
                Vector2D toBox = m_pushables.GetComponent<Transform>().translate - GetComponent<Transform>().translate;
                float boxAngle = (180.0f - (System.MathF.Acos(toBox.y / Vector2D.Magnitude(toBox))) * 180.0f / System.MathF.PI);
                // Logs the angle on every contact frame.
                Debug.Log(boxAngle.ToString());
                if (System.MathF.Abs(boxAngle) >= 60)
                {
                    m_pushing = true;
                }
                else
                {
                    m_pushing = false;
                }
            }
            else if(m_pushing)
            {
                // After contact ends, pushing stays set until the horizontal gap to the box
                // exceeds m_minDisToUnTouch.
                if(System.MathF.Abs(m_pushables.GetComponent<Transform>().translate.x - transform.translate.x) > m_minDisToUnTouch)
                {
                    m_pushing = false;
                }
            }
        }
        public Vector2D GetFaceDir()
        {
            return m_faceDir;
        }
        public bool GetUnpossessing()
        {
            return unpossessing;
        }
    }
}
