/*
 * Runs the transition scene between levels. It fades out a black overlay, then starts the
 * letterbox bars and portal music once. When the bars finish, it plays the portal animation to its
 * last frame, fades in the hubAfter sprite and starts showing transitionTextArray entries one at a
 * time. Each entry is uncovered by a black strip sliding right, followed by a one-second pause and
 * an indicator, and only then does X advance. After the last entry, X loads the scene that follows
 * levelToLoad.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class LevelTransitioning : MonoBehaviour
    {
        public enum Levels : int
        {
            Tutorial,
            Level_1,
            Level_2,
            Level_3
        }

        /// <summary>
        /// Must hold at least one entry, because the first one is activated by index when the
        /// portal sequence ends.
        /// </summary>
        public Entity[] transitionTextArray;
        public Entity portal;
        public Entity cinematicEfx;
        public Entity blackOverlay;
        public Entity hubBefore;
        public Entity hubAfter;
        public Entity continueIndicator;
        public Entity startLevelIndicator;
        public Entity blackRevealStrip;
        public Entity camera;

        public Levels levelToLoad;

        const float progressTextDelayDuration = 1.0f;
        float progressTextTimer = 0.0f;

        AnimationComponent portalAnimation;
        CinematicEffect cinematicEffect;
        AudioComponent audioComponent;

        int currentTextIndex = 0;

        bool hasPlayedCinematic;
        bool hasTriggeredCinematic;
        bool hasPlayedPortalAnimation;

        bool showText = false;
        bool updateTextIndex = false;

        const float revealStripSpeed = 12.0f;
        const float revealStripOffset = 40.0f;

        public override void Init()
        {
            //initialize variables
            portalAnimation = portal.GetComponent<AnimationComponent>();
            cinematicEffect = cinematicEfx.GetScript<CinematicEffect>();
            audioComponent = GetComponent<AudioComponent>();
            progressTextTimer = 0.0f;
            currentTextIndex = 0;

            // Fixes the camera's zoom and position for this scene when it starts.
            camera.GetComponent<CameraComponent>().zoom = 0.675f;
            camera.GetComponent<CameraComponent>().position = new Vector3D(0, 2.0f, 0); 
        }

        public override void Update()
        {
            // Alpha drops by one per second, so an overlay starting at alpha 1 clears in about a
            // second before the bars start.
            if (blackOverlay.GetComponent<SpriteComponent>().a <= 0)
            {
                if (!hasTriggeredCinematic)
                {
                    cinematicEffect.TriggerCinematicEffect();
                    audioComponent.PlaySFX("Portal_BGM");
                    hasTriggeredCinematic = true;
                }
            }
            else
            {
                blackOverlay.GetComponent<SpriteComponent>().a -= (float)Time.deltaTime;
            }

            // hasPlayedCinematic is not set in this class, so this block keeps running every frame
            // once the bars are done.
            if (cinematicEffect.IsCinematicEffectDone() && !hasPlayedCinematic)
            {
                if (!hasPlayedPortalAnimation)
                {
                    portalAnimation.is_playing = true;
                }

                // max_frame - 1 is treated as the last frame. hasPlayedPortalAnimation stops the
                // animation from being restarted above once this step completes.
                if (portalAnimation.current_frame >= portalAnimation.max_frame - 1 && !hasPlayedPortalAnimation)
                {
                    portalAnimation.is_playing = false;

                    // The fade stops only after alpha exceeds 1, so fading in from 0 takes just
                    // over one second.
                    if (hubAfter.GetComponent<SpriteComponent>().a <= 1)
                    {
                        hubAfter.GetComponent<SpriteComponent>().a += (float)Time.deltaTime;
                    }
                    else
                    {
                        if (levelToLoad == Levels.Level_3)
                        {
                            audioComponent.PlaySFX("Entity_Growl");
                        }
                        hasPlayedPortalAnimation = true;
                        showText = true;
                        updateTextIndex = true;
                        transitionTextArray[currentTextIndex].SetActive(true);
                    }
                }

                // X is accepted only when updateTextIndex is false, meaning the strip has finished
                // and the delay has passed.
                if (showText && !updateTextIndex)
                {
                    if (Input.IsKeyTriggered(Keycode.PE_KEY_X))
                    {
                        transitionTextArray[currentTextIndex].SetActive(false);
                        ++currentTextIndex;

                        if (currentTextIndex < transitionTextArray.Length)
                        {
                            // Resets the delay and moves the strip back to x 0, so the next entry
                            // is uncovered from the start.
                            progressTextTimer = 0.0f;
                            //reset the black strip for the next dialouge
                            blackRevealStrip.GetComponent<Transform>().translate = new Vector2D(0.0f, -8.23f);

                            updateTextIndex = true;
                            continueIndicator.SetActive(false);
                            transitionTextArray[currentTextIndex].SetActive(true);
                        }
                        else
                        {
                            // Each level maps to the scene after it, and Level_3 leads to the
                            // credits.
                            switch (levelToLoad)
                            {
                                case Levels.Tutorial:
                                    SceneManager.ChangeScene("Level1.scn");
                                    break;
                                case Levels.Level_1:
                                    SceneManager.ChangeScene("Level2.scn");
                                    break;
                                case Levels.Level_2:
                                    SceneManager.ChangeScene("Level3.scn");
                                    break;
                                case Levels.Level_3:
                                    SceneManager.ChangeScene("Credits.scn");
                                    break;
                            }
                        }
                    }
                }
                if (updateTextIndex)
                {
                    UpdateTextIndex();
                }
            }
        }

        void UpdateTextIndex()
        {
            // From x 0 the strip takes 40 / 12 ≈ 3.3 seconds to pass the offset, and the indicator
            // appears one second later.
            if (blackRevealStrip.GetComponent<Transform>().translate.x < revealStripOffset)
            {
                blackRevealStrip.GetComponent<Transform>().translate += new Vector2D((float)Time.deltaTime * revealStripSpeed, 0.0f);
            }
            else
            {
                progressTextTimer += (float)Time.deltaTime;

                if (progressTextTimer >= progressTextDelayDuration)
                {
                    // The continue indicator shows while more entries remain, and the start-level
                    // indicator shows on the last one.
                    if (currentTextIndex < transitionTextArray.Length - 1)
                    {
                        continueIndicator.SetActive(true);
                    }
                    else
                    {
                        startLevelIndicator.SetActive(true);
                    }
                    updateTextIndex = false;
                }
            }
        }
    }
}
