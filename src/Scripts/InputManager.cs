/*
 * Turns keyboard state into gameplay actions once per frame. currentInputs holds a single action
 * for this frame, while m_actionsList collects every action seen until a caller clears it. Action
 * keys count only on the frame they go down, and movement keys count for as long as they are held.
 * ToggleControls turns action reading off, while restart and the F1–F4 level keys keep working.
 */
using CSharpScripts.ManagedCodes;
using System.Collections.Generic;

namespace CSharpScripts.Scripts
{
    class InputManager : MonoBehaviour
    {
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

        // For movement with arrow keys
        public Keycode up = Keycode.PE_KEY_UP;
        private Keycode up2 = Keycode.PE_KEY_SPACE;
        public Keycode left = Keycode.PE_KEY_LEFT;
        public Keycode down = Keycode.PE_KEY_S;
        public Keycode right = Keycode.PE_KEY_RIGHT;

        public Keycode interact = Keycode.PE_KEY_X;
        private Keycode interact2 = Keycode.PE_KEY_Z;
        private Keycode special = Keycode.PE_KEY_C;

        public  Keycode swap = Keycode.PE_KEY_LEFT_SHIFT;

        public Keycode secondaryKey = Keycode.PE_KEY_LEFT_SHIFT;
        private bool secondaryHeld = false;
        private bool enableControl;
        
        /// <summary>
        /// Later checks in Update overwrite earlier ones, so with several keys down moveUp wins,
        /// then moveRight, moveLeft, holdInteract, interact and special, with swap last.
        /// </summary>
        Actions currentInputs = Actions.NULL;
        private Keycode restart = Keycode.PE_KEY_R;
        public float holdThreshold = 0.5f;
        private float holdtimer = 0f;
       
        /// <summary>
        /// Gains one entry for each action detected in each frame, held movement included, until
        /// ClearCurrentInputList runs. For example, holding right for 3 frames adds three moveRight
        /// entries.
        /// </summary>
        List<Actions> m_actionsList = new List<Actions>();
        public override void Init()
        {
            enableControl = true;
        }

        public override void Update()
        {
            // update to new input
            currentInputs = Actions.NULL;
            if (enableControl)
            {
                if (Input.IsKeyTriggered(swap))
                {
                    currentInputs = Actions.swap;
                    m_actionsList.Add(currentInputs);
                }

                if (Input.IsKeyTriggered(special))
                {
                    currentInputs = Actions.special;
                    m_actionsList.Add(currentInputs);
                }
                
                if (Input.IsKeyTriggered(interact))
                {
                    currentInputs = Actions.interact;
                    m_actionsList.Add(currentInputs);
                }

                if (Input.IsKeyTriggered(interact2))
                {
                    currentInputs = Actions.holdInteract;
                    m_actionsList.Add(currentInputs);
                }

                if (Input.IsKeyPressed(left))
                {
                    currentInputs = Actions.moveLeft;
                    m_actionsList.Add(currentInputs);
                }

                if (Input.IsKeyPressed(right))
                {
                    currentInputs = Actions.moveRight;
                    m_actionsList.Add(currentInputs);
                }

                // Either the up key or space gives moveUp.
                if (Input.IsKeyPressed(up) || Input.IsKeyPressed(up2))
                {
                    currentInputs = Actions.moveUp;
                    m_actionsList.Add(currentInputs);
                }
            }

            // Reloads the current scene by passing its own name back to ChangeScene; this runs
            // even when controls are off.
            if (Input.IsKeyTriggered(restart))
            {
                SceneManager.ChangeScene(SceneManager.GetSceneName());
            }
            if (Input.IsKeyTriggered(Keycode.PE_KEY_F1))
                SceneManager.ChangeScene("TutorialLevel.scn");
            if (Input.IsKeyTriggered(Keycode.PE_KEY_F2))
                SceneManager.ChangeScene("Level1.scn");
            if (Input.IsKeyTriggered(Keycode.PE_KEY_F3))
                SceneManager.ChangeScene("Level2.scn");
            if (Input.IsKeyTriggered(Keycode.PE_KEY_F4))
                SceneManager.ChangeScene("Level3.scn");
        }
        
        public Actions GetCurrentInput()
        {
            return currentInputs;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see later additions, and a clear
        /// empties it for all of them.
        /// </summary>
        public List<Actions> GetCurrentInputList()
        {
            return m_actionsList;
        }

        public void ClearCurrentInputList()
        {
            m_actionsList.Clear();
        }

        public void SetCurrentInput(Actions a)
        {
            currentInputs = a;
        }

        /// <summary>
        /// False stops Update from producing any action, leaving currentInputs at NULL until
        /// controls are set back to true.
        /// </summary>
        public void ToggleControls(bool toggle) { 
            enableControl = toggle; 
        }
    }
    
}
