/*
 * Runs a console that lets a guard who has been possessed open the exit vent. Each frame Update
 * checks guard1, and guard2 when it is linked, against this entity's trigger. CheckCollision keeps
 * a list of the guards inside the trigger and shows the eBtn prompt while a qualifying guard
 * stands there and the vent is shut. On the C key it opens the vent once through
 * ExitVent.ToggleOpenVent. ExitVent.GetIsOpened is read every frame to decide whether the prompt
 * shows.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;
    using System;
    using System.Collections.Generic;

    internal class Console : MonoBehaviour
    {
        // Please only link entity types to these.
        public Entity eBtn;
        public Entity guard1;
        public Entity guard2;
        public Entity player;
        public Entity ventEntity;

        private GuardBehaviour g1 = null;
        private GuardBehaviour g2 = null;
        private ExitVent exitVent;
        /// <summary>
        /// Guards currently inside the trigger, added on enter and removed on exit, so the hide
        /// branch can tell whether another qualifying guard is still present.
        /// </summary>
        private List<CSharpScripts.ManagedCodes.Entity> guardEntityList = new List<CSharpScripts.ManagedCodes.Entity>();

        private CSharpScripts.ManagedCodes.Components.AnimationComponent animation;
        /// <summary>
        /// Set on the first activation and never cleared, so the C key opens the vent and plays
        /// ACTION_ONE at most once.
        /// </summary>
        private bool hasBeenActivated = false;

        public override void Init()
        {
            g1 = guard1.GetScript<GuardBehaviour>();
            // guard2 is optional: when it is unlinked, g2 stays null and Update skips it. guard1
            // and ventEntity are used without a null check.
            if (guard2 != null)
            {
                g2 = guard2.GetScript<GuardBehaviour>();
            }

            exitVent = ventEntity.GetScript<ExitVent>();

            animation = this.GetComponent<CSharpScripts.ManagedCodes.Components.AnimationComponent>();
            Debug.Log(animation);
            // The console idles until activated, when CheckCollision switches it to ACTION_ONE.
            animation.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.IDLE;
            animation.is_playing = true;

        }

        public override void Update()
        {
            if (g1 != null)
            {
                CheckCollision(guard1, g1);
            }

            if (g2 != null)
            {
                CheckCollision(guard2, g2);
            }
        }

        private void CheckCollision(Entity entity, GuardBehaviour guardBehaviour)
        {
            if (OnTriggerEnter(entity))
            {
                guardEntityList.Add(entity);
                Debug.Log("enterred trigger");
            }

            if (OnTriggerExit(entity))
            {
                guardEntityList.Remove(entity);
            }

            if (OnTriggerStay(entity))
            {
                if (guardBehaviour.m_HasBeenPossessedBefore)
                {
                    if(!exitVent.GetIsOpened())
                    {
                        eBtn.SetActive(true);
                    }
                    else
                    {
                        eBtn.SetActive(false);
                    }

                    // ToggleOpenVent(true) also points the camera at the vent and shakes it.
                    if (CSharpScripts.ManagedCodes.Input.IsKeyPressed(
                        CSharpScripts.ManagedCodes.Keycode.PE_KEY_C) && !hasBeenActivated)
                    {
                        exitVent.ToggleOpenVent(true);
                        animation.animation_state = CSharpScripts.ManagedCodes.Components.ANIMATION_STATE.ACTION_ONE;
                        hasBeenActivated = true;

                    }
                }

            } else {
                // With two guards, the other guard's call runs this branch in the same frame.
                // Returning while any listed guard has been possessed before keeps the prompt
                // shown for the guard still inside. While the vent is open, the prompt is left as
                // it is.
                if (exitVent.GetIsOpened() || guardEntityList.Exists(guard => guard.GetScript<GuardBehaviour>().m_HasBeenPossessedBefore))
                {
                    return;
                }
                eBtn.SetActive(false);
            }
        }

    }
}
