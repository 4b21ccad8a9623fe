/*
 * Runs a two-option game over menu. Each frame, Update advances a looping timer, moves the
 * selection between Retry and QuitToMenu on the up and down keys, and has CheckActiveButton place
 * the arrow and pulse the selected button. Pressing X changes scene. Init must run first, because
 * the pulse sizes come from Retry's scale captured there.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using System;

namespace CSharpScripts.Scripts {
    class GameOverMenu : MonoBehaviour {

        public Keycode up = Keycode.PE_KEY_UP;
        public Keycode down = Keycode.PE_KEY_DOWN;
        public Keycode interact = Keycode.PE_KEY_X;

        /// <summary>
        /// Seconds into the current pulse loop, kept in [0, 2π). Update sets it back to 0 once it
        /// reaches MENU_TIMER_MAX, dropping any overshoot.
        /// </summary>
        private float menuTimer = 0.0f;

        /// <summary>
        /// Only Retry and QuitToMenu are ever reached, since Update wraps the value before it can
        /// stay at NULL.
        /// </summary>
        private QuitMenuActiveButton currentButton = QuitMenuActiveButton.Retry;
        
        public enum QuitMenuActiveButton 
        {
            Retry,
            QuitToMenu,
            NULL
        }

        public Entity Retry;
        public Entity QuitToMainMenu;
        public Entity Arrow;

        const float MENU_TIMER_MAX = (float)(Math.PI * 2);
        const float BUTTON_BLOWUP_SIZE_MIN = 0.5f; // 50%
        const float BUTTON_SIZE_MAX = 1.1f; // 110%

        private Vector2D buttonBlowUpMinSize;
        private Vector2D buttonsizeDifference;
        private Vector2D buttonsize;
        private Vector2D buttonsizeMin;
        private Vector2D buttonsizeMax;

        /// <summary>
        /// Retry's scale becomes the resting size for both buttons, so the two are expected to
        /// share one base scale. For example, a base of (2, 1) gives a max of (2.2, 1.1) and a
        /// difference of (0.2, 0.1).
        /// </summary>
        public override void Init()
        {
            buttonsize = Retry.GetComponent<Transform>().scale;
            buttonBlowUpMinSize = new Vector2D(buttonsize.x * BUTTON_BLOWUP_SIZE_MIN, buttonsize.y * BUTTON_BLOWUP_SIZE_MIN);
            buttonsizeMin = buttonsize;
            buttonsizeMax = new Vector2D(buttonsize.x * BUTTON_SIZE_MAX, buttonsize.y * BUTTON_SIZE_MAX);
            buttonsizeDifference = buttonsizeMax - buttonsizeMin;
        }

        public override void Update()
        {
            // looper var for sin wave
            if (MENU_TIMER_MAX <= (menuTimer += (float)Time.deltaTime))
                menuTimer = 0.0f;

            if (Input.IsKeyTriggered(up))
            {
                GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                // Up steps forward through the enum and wraps past QuitToMenu to Retry, while down
                // wraps the other way, so the two-entry menu cycles in either direction.
                currentButton++;

                if (currentButton > QuitMenuActiveButton.QuitToMenu)
                {
                    currentButton = QuitMenuActiveButton.Retry;
                }
            }

            if (Input.IsKeyTriggered(down))
            {
                GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                currentButton--;
                if (currentButton < QuitMenuActiveButton.Retry)
                {
                    currentButton = QuitMenuActiveButton.QuitToMenu;
                }
            }

            CheckActiveButton();
            if (Input.IsKeyPressed(Keycode.PE_KEY_X))
            {
                GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                if (currentButton == QuitMenuActiveButton.Retry)
                {
                    // Reloads the scene stored as the previous one, then empties that name once
                    // the change is requested.
                    SceneManager.ChangeScene(SceneManager.prevSceneName);
                    SceneManager.prevSceneName = "";
                }
                else
                {
                    SceneManager.ChangeScene("MainMenu.scn");
                }
            }
        }
        
        void CheckActiveButton()
        {
            // Maps the sine onto [0, 1]. Doubling menuTimer gives two full waves per timer loop,
            // so the reset at 2π lands on the same phase. At menuTimer = π/4 the pulse is 1, and a
            // (2, 1) button is drawn at (2.2, 1.1).
            float pulse = ((float)Math.Sin(menuTimer * 2.0) + 1.0f) * 0.5f;
            switch (currentButton)
            {
                case QuitMenuActiveButton.Retry:
                    Arrow.GetComponent<Transform>().translate = new Vector2D(Arrow.GetComponent<Transform>().translate.x, Retry.GetComponent<Transform>().translate.y);
                    Retry.GetComponent<UIComponent>().SetToHovered();
                    Retry.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    // Puts the other button back to its resting size and default look, so only one
                    // button pulses at a time.
                    QuitToMainMenu.GetComponent<Transform>().scale = buttonsize;
                    QuitToMainMenu.GetComponent<UIComponent>().SetToDefault();
                    break;
                case QuitMenuActiveButton.QuitToMenu:
                    Arrow.GetComponent<Transform>().translate = new Vector2D(Arrow.GetComponent<Transform>().translate.x, QuitToMainMenu.GetComponent<Transform>().translate.y);
                    QuitToMainMenu.GetComponent<UIComponent>().SetToHovered();
                    QuitToMainMenu.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    Retry.GetComponent<Transform>().scale = buttonsize;
                    Retry.GetComponent<UIComponent>().SetToDefault();
                    break;
                default:
                    break;
            }
        }

    }

}
