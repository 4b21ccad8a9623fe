/*
 * Routes each frame's queued input actions either to the one character the player currently drives
 * or, while mind-control mode is on, to every guard collected so far. It also keeps camera zoom,
 * camera target and death state in step with that choice. Init must run first, because it caches
 * the input script, the camera scripts and the camera component that Update relies on. Each Update
 * eases the camera zoom. While the player is alive, it then matches the controlled entity to the
 * player's possession state, reads the debug keys and dispatches input; once the player is dead,
 * it requests the game-over scene instead. m_currentlyControlledEntity and
 * m_currentlyControlledEntityBehaviour are kept as a pair and always reassigned together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CSharpScripts.ManagedCodes;
using CSharpScripts.Scripts;



namespace CSharpScripts.Scripts
{
    class PlayerManager : MonoBehaviour
    {
        /// <summary>
        /// Entity carrying the InputManager script; Init reads it once into m_inputs, which
        /// Controller uses for every input query.
        /// </summary>
        public Entity m_inputManager;
        InputManager m_inputs;
        public Entity m_player;
        /// <summary>
        /// Holds either m_player or the guard the player has possessed; UpdateCurrentEntities
        /// switches it, together with the paired behaviour field, when possession starts or ends.
        /// </summary>
        public Entity m_currentlyControlledEntity;
        /// <summary>
        /// Holds a PlayerBehaviour while driving the player and a GuardBehaviour while driving a
        /// guard; Controller calls Behaviour on it without checking which one it is.
        /// </summary>
        EntityBehaviour m_currentlyControlledEntityBehaviour;

        public Entity Camera;
        private CameraFollow camFollow;
        private ManagedCodes.Components.CameraComponent camComponent;
        private CameraScript camScript;

        /// <summary>
        /// Guards that have been possessed at least once. UpdateCurrentEntities adds to it behind a
        /// Contains check, so no guard appears twice, and nothing here removes entries. In
        /// mind-control mode every guard in it receives the same command.
        /// </summary>
        List<GuardBehaviour> m_controllableEntities = new List<GuardBehaviour>();

        /// <summary>
        /// When true, move and possess actions go to every entry of m_controllableEntities instead
        /// of the single controlled entity; the swap action toggles it.
        /// </summary>
        public bool m_mindControlMode = false;
        /// <summary>
        /// Once true, Update skips input and entity handling and requests the game-over scene on
        /// every call.
        /// </summary>
        bool playerStatusDead = false;
        /// <summary>
        /// Toggled by debug key 0; while true, a set wither flag is ignored, so the player neither
        /// withers nor gets marked dead.
        /// </summary>
        bool undying = false;

        public override void Init()
        {
            m_inputs = m_inputManager.GetScript<InputManager>();
            m_currentlyControlledEntity = m_player;

            // Fetched as PlayerBehaviour because control always starts on the player itself.
            m_currentlyControlledEntityBehaviour = m_currentlyControlledEntity.GetScript<PlayerBehaviour>();

            //cam
            camFollow = Camera.GetScript<CameraFollow>();
            camComponent = Camera.GetComponent<ManagedCodes.Components.CameraComponent>();
            camScript = Camera.GetScript<CameraScript>();
            // Runs once here, before the first Update starts adjusting zoom.
            camFollow.InitZoomValues();
            // cam

            m_player.GetScript<PlayerBehaviour>().SetCamComponent(camComponent);
            // The player behaviour receives the same camera component and script cached above, so
            // both classes work on one camera.
            m_player.GetScript<PlayerBehaviour>().SetCamScript(camScript);

            m_mindControlMode = false;
        }

        public override void Update()
        {
            // Zoom easing runs before the death check, so the camera keeps moving even on frames
            // that request the scene change.
            UpdateCamZoomLevels();

            if (!playerStatusDead)
            {
                // Reconciling entities before Controller means this frame's input goes to
                // whichever entity the possession state now names.
                UpdateCurrentEntities();
                CheatPositions();
                Controller();
            }
            else
            {
                Debug.Log("GameOver");
                // prevSceneName is written before ChangeScene, so it still holds the name of the
                // level being left rather than the game-over scene.
                ManagedCodes.SceneManager.prevSceneName = ManagedCodes.SceneManager.GetSceneName();
                ManagedCodes.SceneManager.ChangeScene("GameOver.scn");
            }
           
        }

        void Controller()
        {
            // With no queued actions, single mode idles the controlled entity and mind-control
            // mode idles every collected guard.
            if (m_inputs.GetCurrentInputList().Count <= 0)
            {
                if (!m_mindControlMode)
                {
                    // A guard whose GetPossessedAni returns true gets no command here; the player
                    // itself is never held back this way.
                    if (m_currentlyControlledEntity != m_player)
                    {
                        if (!m_currentlyControlledEntity.GetScript<GuardBehaviour>().GetPossessedAni())
                            m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.IDLE);
                    }
                    else
                        m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.IDLE);
                }
                else
                {
                    for (int i = 0; i < m_controllableEntities.Count; ++i)
                    {
                        m_controllableEntities[i].Behaviour(EntityBehaviour.IDLE);
                    }
                }
            }
            else
            {
                // Several actions can be queued in one frame and are applied in list order; for
                // example, moveLeft followed by moveRight sends MOVE_LEFT and then MOVE_RIGHT to
                // the same target.
                foreach (InputManager.Actions item in m_inputs.GetCurrentInputList())
                {
                    switch (item)
                    {
                        case InputManager.Actions.moveUp:
                            // Jump goes only to the single controlled entity and, unlike the other
                            // actions, is not held back by the possession animation; in
                            // mind-control mode it does nothing.
                            if (!m_mindControlMode)
                                m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.JUMP);
                            break;
                        case InputManager.Actions.moveLeft:
                            if (!m_mindControlMode)
                            {
                                if (m_currentlyControlledEntity != m_player)
                                {
                                    if (!m_currentlyControlledEntity.GetScript<GuardBehaviour>().GetPossessedAni())
                                        m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.MOVE_LEFT);
                                }
                                else
                                    m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.MOVE_LEFT);
                            }
                            else
                            {
                                for (int i = 0; i < m_controllableEntities.Count; ++i)
                                {
                                    m_controllableEntities[i].Behaviour(EntityBehaviour.MOVE_LEFT);

                                }
                            }
                           
                            break;
                        // moveDown is accepted but produces no command.
                        case InputManager.Actions.moveDown:
                            break;
                        case InputManager.Actions.moveRight:
                            if (!m_mindControlMode)
                            {
                                if (m_currentlyControlledEntity != m_player)
                                {
                                    if (!m_currentlyControlledEntity.GetScript<GuardBehaviour>().GetPossessedAni())
                                        m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.MOVE_RIGHT);
                                }
                                else
                                    m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.MOVE_RIGHT);
                            }
                            else
                            {
                                for (int i = 0; i < m_controllableEntities.Count; ++i)
                                {
                                    m_controllableEntities[i].Behaviour(EntityBehaviour.MOVE_RIGHT);

                                }
                            }
                            


                            break;
                        // interact and special both send TRY_POSSESS and follow the same single or
                        // mind-control paths.
                        case InputManager.Actions.interact:
                            if (!m_mindControlMode)
                            {
                                if (m_currentlyControlledEntity != m_player)
                                {
                                    if (!m_currentlyControlledEntity.GetScript<GuardBehaviour>().GetPossessedAni())
                                        m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.TRY_POSSESS);
                                }
                                else
                                    m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.TRY_POSSESS);
                            }
                            else
                            {
                                for (int i = 0; i < m_controllableEntities.Count; ++i)
                                {
                                    m_controllableEntities[i].Behaviour(EntityBehaviour.TRY_POSSESS);

                                }
                            }
                           
                            break;
                        case InputManager.Actions.holdInteract:
                            {
                                // Releasing a guard is ignored in mind-control mode and when the
                                // player possesses nothing; otherwise the guard's Unpossessed is
                                // called.
                                if (!m_mindControlMode)
                                {
                                    if (m_player.GetScript<PlayerBehaviour>().GetPossessedEntity() != null)
                                    {
                                        Debug.Log("trying to unpossess nao");
                                        m_player.GetScript<PlayerBehaviour>().GetPossessedEntity().GetScript<GuardBehaviour>().Unpossessed();
                                        // Reconciling immediately lets control return to the
                                        // player in this same frame if the guard's flags already
                                        // show the release; otherwise the next Update picks it up.
                                        UpdateCurrentEntities();
                                    }
                                }
                            }
                            break;
                        case InputManager.Actions.swap:
                            {
                                // Swapping is refused while the player's GetPossessedState reports
                                // true.
                                if (!m_player.GetScript<PlayerBehaviour>().GetPossessedState())
                                {
                                    // The mode flips only while the player itself is controlled;
                                    // otherwise the branches below simply re-apply the camera and
                                    // colours of the current mode.
                                    if (m_currentlyControlledEntity == m_player)
                                        m_mindControlMode = !m_mindControlMode;
                                    if (m_mindControlMode)
                                    {
                                        // Entering mind control zooms the camera out, dims the
                                        // player to 0.4 grey, and restores each collected guard to
                                        // full colour with its emote shown.
                                        camComponent.zoomedIn = false;
                                        camFollow.SetCenterTarget(false);
                                        m_player.GetComponent<ManagedCodes.Components.SpriteComponent>().SetColor(0.4f, 0.4f, 0.4f, 1);
                                        for (int j = 0; j < m_controllableEntities.Count; ++j)
                                        {
                                            m_controllableEntities[j].SetToFullColor();
                                            m_controllableEntities[j].ToggleMindControlEmote(m_mindControlMode);
                                        }
                                    }
                                    else
                                    {
                                        // Leaving mind control zooms back in, returns the camera
                                        // to its default target, restores the player's colour, and
                                        // greys out the guards and hides their emote.
                                        camComponent.zoomedIn = true;
                                        camFollow.SetDefaultTarget(false);
                                        m_player.GetComponent<ManagedCodes.Components.SpriteComponent>().SetColor(1, 1, 1, 1);
                                        for (int j = 0; j < m_controllableEntities.Count; ++j)
                                        {
                                            m_controllableEntities[j].SetToGrey();
                                            m_controllableEntities[j].ToggleMindControlEmote(m_mindControlMode);
                                        }
                                    }
                                }
                            }
                            break;
                        case InputManager.Actions.special:
                            if (!m_mindControlMode)
                            {
                                if (m_currentlyControlledEntity != m_player)
                                {
                                    if (!m_currentlyControlledEntity.GetScript<GuardBehaviour>().GetPossessedAni())
                                        m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.TRY_POSSESS);
                                }
                                else
                                    m_currentlyControlledEntityBehaviour.Behaviour(EntityBehaviour.TRY_POSSESS);
                            }
                            else
                            {
                                for (int i = 0; i < m_controllableEntities.Count; ++i)
                                {
                                    m_controllableEntities[i].Behaviour(EntityBehaviour.TRY_POSSESS);

                                }
                            }

                            break;
                        case InputManager.Actions.NULL:
                            break;
                        default:
                            break;
                    }
                }
                // Cleared only after the loop finishes, because the loop enumerates this same
                // list.
                m_inputs.ClearCurrentInputList();
            }
        }

        /// <summary>
        /// Steps the zoom by ZOOM_SPEED * deltaTime each frame: down toward maxZoomMagnification
        /// when zoomedIn, up toward defaultZoomMagnification otherwise. It can pass the bound by
        /// one step; for example, with zoom 5.05, bound 5 and step 0.1 the zoom becomes 4.95 and
        /// then stops changing.
        /// </summary>
        void UpdateCamZoomLevels()
        {
            if (camComponent != null)
            {
                if (camComponent.zoomedIn && camComponent.zoom > camFollow.maxZoomMagnification)
                {
                    Debug.Log(camComponent.zoom);
                    camComponent.zoom -= (float)(CameraFollow.ZOOM_SPEED * ManagedCodes.Time.deltaTime);
                }
                else if (!camComponent.zoomedIn && camComponent.zoom < camFollow.defaultZoomMagnification)
                {
                    Debug.Log(camComponent.zoom);
                    camComponent.zoom += (float)(CameraFollow.ZOOM_SPEED * ManagedCodes.Time.deltaTime);
                }
            }
        }

        /// <summary>
        /// Reconciles death and possession. While wither is set and undying is off, it either marks
        /// the player dead once dead is set or calls Wither. Otherwise it moves control onto a
        /// newly possessed guard, or back to the player once the guard has finished being released.
        /// </summary>
        void UpdateCurrentEntities()
        {
            if (m_player.GetScript<PlayerBehaviour>().wither)
            {
                if (!undying)
                {
                    if (m_player.GetScript<PlayerBehaviour>().dead)
                    {
                        playerStatusDead = true;
                    }
                    else
                    {
                        m_player.GetScript<PlayerBehaviour>().Wither();
                    }
                }
            }
            else
            {
                if (m_player.GetScript<PlayerBehaviour>().GetPossessedEntity() != null)
                {
                    // On the first pass after possession, control, behaviour and camera target all
                    // move to the guard, and the guard joins the controllable list if it is new.
                    if (m_currentlyControlledEntity == m_player)
                    {
                        m_currentlyControlledEntity = m_player.GetScript<PlayerBehaviour>().GetPossessedEntity();
                        m_currentlyControlledEntityBehaviour = m_currentlyControlledEntity.GetScript<GuardBehaviour>();
                        camFollow.SetNewCamTarget(m_currentlyControlledEntity, false);
                        if (!m_controllableEntities.Contains(m_currentlyControlledEntity.GetScript<GuardBehaviour>()))
                        {
                            Debug.Log("assimilated");
                            m_controllableEntities.Add(m_currentlyControlledEntity.GetScript<GuardBehaviour>());
                        }
                    }
                    else
                    {
                        // Control returns to the player only when all three guard flags agree: the
                        // possession animation is running, the guard is unpossessing, and
                        // possessed is now false.
                        if (m_player.GetScript<PlayerBehaviour>().GetPossessedEntity().GetScript<GuardBehaviour>().GetPossessedAni())
                        {
                            if (m_player.GetScript<PlayerBehaviour>().GetPossessedEntity().GetScript<GuardBehaviour>().GetUnpossessing())
                            {
                                if (m_player.GetScript<PlayerBehaviour>().GetPossessedEntity().GetScript<GuardBehaviour>().possessed == false)
                                {
                                    // The offset is taken from the guard's current translate, so
                                    // the player reappears at the guard's present position rather
                                    // than where possession began.
                                    m_player.GetComponent<ManagedCodes.Components.Transform>().translate =
                                                                                                                             m_currentlyControlledEntity.GetComponent<ManagedCodes.Components.Transform>().translate +
                                                                                                                             new Vector2D(0, 2); //bounce the player  out of guard
                                    // Unpossess runs after the player has been repositioned; after
                                    // it, the controlled pair and the camera target switch back to
                                    // the player.
                                    m_player.GetScript<PlayerBehaviour>().Unpossess();
                                    m_currentlyControlledEntity = m_player;
                                    m_currentlyControlledEntityBehaviour = m_currentlyControlledEntity.GetScript<PlayerBehaviour>();
                                    camFollow.SetNewCamTarget(m_currentlyControlledEntity, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Debug keys: 0 toggles undying, and 1 to 3 move the player to fixed coordinates. Only the
        /// player's transform changes, even while a guard is being controlled.
        /// </summary>
        void CheatPositions()
        {
            if (ManagedCodes.Input.IsKeyTriggered(Keycode.PE_KEY_0))
            {
                undying = !undying;
            }
            if (ManagedCodes.Input.IsKeyTriggered(Keycode.PE_KEY_1))
            {
                m_player.GetComponent<ManagedCodes.Components.Transform>().translate = new Vector2D(-18.45f, 6.39f);
            }
            if (ManagedCodes.Input.IsKeyTriggered(Keycode.PE_KEY_2))
            {
                m_player.GetComponent<ManagedCodes.Components.Transform>().translate = new Vector2D(28.64f, 6.39f);
            }
            if (ManagedCodes.Input.IsKeyTriggered(Keycode.PE_KEY_3))
            {
                m_player.GetComponent<ManagedCodes.Components.Transform>().translate = new Vector2D(72.15f, 6.39f);
            }

        }

        /// <summary>
        /// Returns the same flag that makes Update request the game-over scene.
        /// </summary>
        public bool GetPlayerStatus()
        {
            return playerStatusDead;
        }
    }
}
