/*
 * Plays the tutorial intro as a chain of stages, each started by an animation frame, a timer, a
 * flag or an X press. PlayCutscene begins it by locking controls, starting music and the first
 * vignette, and snapping the camera to the map center zoomed out. Update then shows the background
 * during the vignette, triggers the letterbox bars after a delay, and when they finish shows,
 * animates and lifts the monster and player. Two text entries follow, each uncovered by a sliding
 * strip. X on the second entry zooms back in and loads the portal transition scene.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;


namespace CSharpScripts.Scripts
{
    class TutorialCutscene : Cutscene
    {
        //Cutscene moving speed
        float moveSpeed = 7.0f;

        //Reference to camera entity
        public Entity camera;

        //Reference to background entity
        public Entity background;

        //Reference to main body entity
        public Entity mainBody;

        //Reference to main body tentacle entity
        public Entity mainBodyTentacle;

        //Reference to player entity
        public Entity player;

        //Transition text
        public Entity[] transitionTextArray;

        //Vignette
        public Entity vignette;
        /// <summary>
        /// The vignette animation caches are filled in Init, so Init must run before Update or
        /// PlayCutscene.
        /// </summary>
        AnimationComponent vignetteAnimation;

        //Cinematic effect black bars on top and bottom
        public Entity cinematicEfx;
        CinematicEffect cinematicEffect;

        //Vignette 2
        public Entity vignette2;
        AnimationComponent vignette2Animation;

        //cinematic post vignette
        public Entity background2;

        //cinematic bars
        public Entity blackRevealStrip;

        //cinematic indicator
        public Entity continueIndicator;

        //cinematic audio
        AudioComponent audioBGM;

        public Entity inputManagerEntity;
        InputManager inputManager;

        //Current text index
        int currentTextIndex = 0;

        //Contant variables
        const float progressTextDelayDuration = 1.0f;
        float progressTextTimer = 0.0f;

        /// <summary>
        /// Measured in seconds of movement, not distance: 5 s at moveSpeed 7 lifts the characters
        /// about 35 units.
        /// </summary>
        const float maxMoveAmount = 5.0f;
        float currentMoveAmount = 0.0f;

        public override void Init()
        {
            vignetteAnimation = vignette.GetComponent<AnimationComponent>();
            vignette2Animation = vignette2.GetComponent<AnimationComponent>();

            cinematicEffect = cinematicEfx.GetScript<CinematicEffect>();
            audioBGM = GetComponent<AudioComponent>();
            inputManager = inputManagerEntity.GetScript<InputManager>();
        }

        bool hasPlayedCinematic;

        /// <summary>
        /// The delay between the first vignette stopping and the bars starting.
        /// </summary>
        const float cinematicDelayDuration = 0.8f;
        float cinematicTimer = 0.0f;

        bool transitToPart2;
        bool playPart2Animation;

        const float showBG2DelayDuration = 1.0f;
        float showBG2DelayTimer = 0.0f;

        const float transitPart3DelayDuration = 2f;
        float transitPart3Timer = 0.0f;

        const float revealStripSpeed = 12.0f;
        /// <summary>
        /// The strip moves right at 12 units per second until x reaches 60, so a reveal from 0
        /// takes about 5 seconds.
        /// </summary>
        const float revealStripOffset = 60.0f;
        public override void Update()
        {
            base.Update();

            //black screen out animation
            if (vignetteAnimation.current_frame == 3)
            {
                //enable background
                background.SetActive(true);
                // transitionTextArray must have at least two entries, and both are hidden while
                // frame 3 is showing.
                transitionTextArray[0].SetActive(false);
                transitionTextArray[1].SetActive(false);
            }

            // Once frame 7 is reached the timer keeps running, so TriggerCinematicEffect is called
            // on every later frame. After the bars have moved their full amount, this only marks
            // CinematicEffect as done again and does not move them further.
            if (vignetteAnimation.current_frame >= 7)
            {
                cinematicTimer += (float)Time.deltaTime;
                vignetteAnimation.is_playing = false;

                //create delay between animation and cinematic effects
                if (cinematicTimer > cinematicDelayDuration)
                {
                    cinematicEffect.TriggerCinematicEffect();
                }
            }

            // hasPlayedCinematic makes this setup run once, on the first frame the bars report
            // done.
            if (cinematicEffect.IsCinematicEffectDone() && !hasPlayedCinematic)
            {
                //start cutscene
                m_PlayCutscene = true;
                hasPlayedCinematic = true;

                //enable gameobjects for cutscene
                mainBody.SetActive(true);
                mainBodyTentacle.SetActive(true);
                player.SetActive(true);

                //enable animation for cutscene
                mainBody.GetComponent<AnimationComponent>().is_playing = true;
                mainBodyTentacle.GetComponent<AnimationComponent>().is_playing = true;
                player.GetComponent<AnimationComponent>().is_playing = true;

                blackRevealStrip.SetActive(true);
            }

            //if cutscene is in progress
            if (m_PlayCutscene)
            {
                //move character and monster upwards
                if (currentMoveAmount < maxMoveAmount)
                {
                    // currentMoveAmount counts elapsed seconds, and all three entities move by the
                    // same step so they stay aligned.
                    currentMoveAmount += (float)Time.deltaTime;

                    mainBody.GetComponent<Transform>().translate += new Vector2D(0, (float)Time.deltaTime * moveSpeed);
                    mainBodyTentacle.GetComponent<Transform>().translate += new Vector2D(0, (float)Time.deltaTime * moveSpeed);
                    player.GetComponent<Transform>().translate += new Vector2D(0, (float)Time.deltaTime * moveSpeed);
                }
                //Cutscene has completed
                else
                {
                    //Cutscene certain condition checking

                    //first text shows up
                    if (currentTextIndex == 0)
                    {
                        // The first entry is activated again on each frame while the strip moves.
                        // Once the strip passes the offset, the indicator appears and X can
                        // advance.
                        if (blackRevealStrip.GetComponent<Transform>().translate.x < revealStripOffset)
                        {
                            transitionTextArray[currentTextIndex].SetActive(true);
                            blackRevealStrip.GetComponent<Transform>().translate += new Vector2D((float)Time.deltaTime * revealStripSpeed, 0.0f);
                        }
                        //once the strip is fully revealed, wait for input to move on to the next text
                        else
                        {
                            //allow next text to show
                            continueIndicator.SetActive(true);

                            if (Input.IsKeyTriggered(Keycode.PE_KEY_X))
                            {
                                transitionTextArray[currentTextIndex].SetActive(false);
                                currentTextIndex++;

                                // After the index becomes 1 this branch no longer runs, so further
                                // X presses here have no effect.
                                transitionTextArray[currentTextIndex].SetActive(true);

                                continueIndicator.SetActive(false);

                                // Only x is reset and y is kept, so the same strip uncovers the
                                // second entry in part 2.
                                blackRevealStrip.GetComponent<Transform>().translate = new Vector2D(0.0f, blackRevealStrip.GetComponent<Transform>().translate.y);

                                vignette2.SetActive(true);
                                vignette2Animation.is_playing = true;

                                //once done, go into part 2
                                transitToPart2 = true;

                            }
                        }
                    }

                    // transitToPart2 stays true, so these frame checks run every frame from here
                    // until the scene changes.
                    if (transitToPart2)
                    {
                        //for first vignette animation
                        if (vignette2Animation.current_frame == 3)
                        {
                            //disable the portal and cutscene
                            mainBody.SetActive(false);
                            mainBodyTentacle.SetActive(false);
                            player.SetActive(false);

                            //enable background 2
                            background2.SetActive(true);
                        }

                        // Frame 8 is taken as the end of the second vignette. Stopping it here
                        // also starts the background2 animation.
                        if(vignette2Animation.current_frame >= 8)
                        {
                            showBG2DelayTimer += (float)Time.deltaTime;
                            vignette2Animation.is_playing = false;
                            vignette2Animation.SetActive(false);

                            background2.GetComponent<AnimationComponent>().is_playing = true;
                        }

                        // Frame 9 ends background2's animation, and the strip then uncovers the
                        // second text before X is accepted.
                        if (background2.GetComponent<AnimationComponent>().current_frame >= 9)
                        {
                            background2.GetComponent<AnimationComponent>().is_playing = false;

                            if (blackRevealStrip.GetComponent<Transform>().translate.x < revealStripOffset)
                            {
                                blackRevealStrip.GetComponent<Transform>().translate += new Vector2D((float)Time.deltaTime * revealStripSpeed, 0.0f);
                            }
                            else
                            {
                                continueIndicator.SetActive(true);

                                //move to next scene. load portal scene
                                if (Input.IsKeyTriggered(Keycode.PE_KEY_X))
                                {
                                    continueIndicator.SetActive(false);
                                    // Zooms back in before leaving, undoing the zoom-out set in
                                    // PlayCutscene.
                                    camera.GetScript<CameraFollow>().ToggleZoomIn(true);
                                    SceneManager.ChangeScene("Tutorial_Portal_Transition.scn");
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void PlayCutscene()
        {
            base.PlayCutscene();

            // Controls stay locked for the whole cutscene, and nothing in this class unlocks them.
            inputManager.ToggleControls(false);

            //play cutscene bgm
            audioBGM.PlaySFX("Tutorial_Cutscene_BGM");

            //enable vignette entity and play vignette animation
            vignette.SetActive(true);
            vignetteAnimation.is_playing = true;

            // With no argument, the camera snaps to the map center on its next Update instead of
            // easing.
            camera.GetScript<CameraFollow>().SetCenterTarget();
            camera.GetScript<CameraFollow>().ToggleZoomIn(false);
        }
    }
}
