/*
 * Drives a door that opens when a guard collides with it and closes once no guard is inside it, or
 * that can be forced open through DoorControl. Update routes each frame: DoorOpenClose starts an
 * open or close animation, and OpeningClosing waits for the last frame to record the result. The
 * box collider is solid while closed and becomes a trigger when fully open, so guards can pass
 * through it. For the same reason, the close check uses trigger stay rather than collision stay.
 * doorOpening blocks new requests while an animation runs.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    internal class Door : MonoBehaviour
    {
        private AnimationComponent anim = null;
        private BoxCollider BCollider = null;

        /// <summary>
        /// Set by DoorControl; while true, the guard checks are skipped.
        /// </summary>
        private bool doorSetOpened = false;
        private bool doorOpened = false;
        private bool doorOpening = false;

        // Please only link entity types to these.
        public Entity guard1;
        public Entity guard2;

        private AudioComponent audioComponent;

        public override void Init()
        {
            anim = this.GetComponent<AnimationComponent>();
            BCollider = this.GetComponent<BoxCollider>();
            audioComponent = this.GetComponent<AudioComponent>();

            anim.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_ONE;
            anim.is_playing = false;
        }

        public override void Update()
        {
            if (!doorSetOpened)
            {
                if (!doorOpening)
                {
                    DoorOpenClose();
                } 
                else
                {
                    OpeningClosing();
                }
            } else
            {
                // Once the door is forced open and the clip has finished, nothing runs, so it
                // stays open until DoorControl(false).
                if (!doorOpened)
                {
                    OpeningClosing();
                }
            }
        }

        private void DoorOpenClose()
        {
            if (!doorOpened)
            {
                if (OnCollisionStay(guard1) || OnCollisionStay(guard2))
                {
                    anim.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_ONE;
                    anim.current_frame = 0;
                    anim.is_playing = true;
                    doorOpening = true;
                    audioComponent.PlaySFX("DoorOpenClose");
                }
            } 
            else
            {
                // Closing makes the collider solid at the start of the closing clip, not at its
                // end.
                if (!OnTriggerStay(guard1) && !OnTriggerStay(guard2))
                {
                    anim.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_TWO;
                    BCollider.isTrigger = false;
                    anim.current_frame = 0;
                    anim.is_playing = true;
                    doorOpening = true;
                    audioComponent.PlaySFX("DoorOpenClose");
                }
            }
        }

        private void SetDoorOpen()
        {
            if (!doorOpened)
            {
                anim.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_ONE;
                anim.current_frame = 0;
                anim.is_playing = true;
                doorOpening = true;
                audioComponent.PlaySFX("DoorOpenClose");
            }
        }

        private void OpeningClosing()
        {
            // Finishes once current_frame reaches max_frame - 1; for example, max_frame 8 ends at
            // frame 7. Which flag is set depends on whether the opening (ACTION_ONE) or the
            // closing (ACTION_TWO) clip ran.
            if (!(anim.current_frame < anim.max_frame - 1))
            {
                if (anim.animation_state == CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_ONE)
                {
                    BCollider.isTrigger = true;
                    doorOpened = true;
                } else if (anim.animation_state == CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_TWO)
                {
                    doorOpened = false;
                }
                doorOpening = false;
                anim.is_playing = false;
            }
        }

        public void DoorControl(bool openDoor)
        {
            // Clearing doorOpened lets SetDoorOpen replay the opening clip even if the door is
            // already open. Passing false only clears the flag; the guard-driven path then resumes
            // and closes the door when no guard is in it.
            doorSetOpened = openDoor;
            if (openDoor)
            {
                doorOpened = false;

                SetDoorOpen();
            }
        }
    }
}
