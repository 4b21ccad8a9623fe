/*
 * Opens an exit vent with an animation while the camera is pointed at it, then returns the camera
 * to its default target. ToggleOpenVent(true) retargets and shakes the camera. Update does nothing
 * until CameraFollow reports that panning has finished. It then plays the animation until frame 3,
 * where it plays the sound, disables the box collider and marks the vent open. After
 * CAM_REVERT_DELAY the default camera target is restored, and GetIsOpened exposes the open state
 * to other scripts.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    internal class ExitVent : MonoBehaviour
    {
        // Please only link entity types to these.
        public Entity camFollow;
        public Entity self;
        public Entity inputManagerEntity;

        bool toggleOpenVent = false;
        bool isFullyOpened = false;
        bool isCamChanging = false;
        const float CAM_REVERT_DELAY = 2.0f;
        const float CAM_SHAKE_DURATION = 2.0f;
        float camChangeTimer;

        public Entity cameraEntity;
        CameraScript camScript;

        public override void Init()
        {
            isCamChanging = false;
            isFullyOpened = false;
        }

        public override void Update()
        {
            // if camera has finished panning/ if primary camera target has been set
            if (camFollow.GetScript<CameraFollow>().GetCameraFinishedPanning())
            {
                // toggle bool to true
                if (toggleOpenVent)
                {
                    // if animation has not ended
                    if (!isFullyOpened)
                    {
                        // play animation
                        this.GetComponent<AnimationComponent>().is_playing = true;

                        // disable cannot move
                        inputManagerEntity.GetScript<InputManager>().ToggleControls(false);
                        Debug.Log("3");

                        // Frame 3 is treated as the open pose. The animation is stopped there, and
                        // isFullyOpened keeps this block from running again.
                        if (this.GetComponent<AnimationComponent>().current_frame == 3)
                        {
                            this.GetComponent<AudioComponent>().PlaySFX("Open Vent");
                            this.GetComponent<BoxCollider>().SetActive(false);
                            this.GetComponent<AnimationComponent>().is_playing = false;
                            isFullyOpened = true;
                        }

                    }
                }

                // if animation has finished
                if (isFullyOpened && isCamChanging)
                {
                    // Counts only after the vent is open and the pan has finished, so with
                    // Time.deltaTime in seconds the camera stays on the vent for two seconds after
                    // opening.
                    camChangeTimer += (float)Time.deltaTime;
                    // Delay the cam revert to OG target, allow animation to complete first
                    if (camChangeTimer >= CAM_REVERT_DELAY)
                    {
                        camChangeTimer = 0.0f;
                        isCamChanging = false;
                        camFollow.GetScript<CameraFollow>().SetDefaultTarget(true);
                    }
                }
            }
        }

        public void ToggleOpenVent(bool toggle)
        {
            toggleOpenVent = toggle;

            // Camera should follow vent
            if (toggleOpenVent && !isFullyOpened)
            {
                isCamChanging = true;
                camFollow.GetScript<CameraFollow>().SetNewCamTarget(self, true);
                camFollow.GetScript<CameraFollow>().EnableShake(5.0f, CAM_SHAKE_DURATION);
            }
        }

        public bool GetIsOpened()
        {
            return isFullyOpened;
        }
    }
}
