/*
 * Runs the in-game pause menu as a small state machine over three views: the pause list, a
 * how-to-play screen and a quit question. Escape flips the global SceneManager.isPaused. While
 * paused, Update picks the view from HowToPlayScreenFlag and QuitQnFlag, moves the highlight, and
 * shows each button either plain or highlighted by toggling a pair of entities with SetActive.
 * Enter is read after the display step, so a choice it makes appears from the next frame. When not
 * paused, every menu entity is hidden each frame.
 */
using CSharpScripts.ManagedCodes;

namespace CSharpScripts.Scripts {
    class GameScreenUIManager : MonoBehaviour {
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
        public enum MenuState
        {
            Back,
            Quit,
            Options,
            HowtoPlay,
            Resume,
            NULL
        }
        public Keycode up = Keycode.PE_KEY_W;
        public Keycode left = Keycode.PE_KEY_A;
        public Keycode down = Keycode.PE_KEY_S;
        public Keycode right = Keycode.PE_KEY_D;
        public Keycode interact = Keycode.PE_KEY_E;
        public Keycode escape = Keycode.PE_KEY_ESCAPE;
        public Keycode enter = Keycode.PE_KEY_ENTER;

        /// <summary>
        /// Starts at NULL, which the range check in Update clamps to Resume the first time the
        /// pause list is shown.
        /// </summary>
        MenuState currentMenu = MenuState.NULL;
        Actions currentInputs = Actions.NULL;
        public float holdThreshold = 0f;

        /// <summary>
        /// Local copy of the pause state. Choosing Resume writes it back to SceneManager.isPaused,
        /// so it must keep toggling in step with escape.
        /// </summary>
        private bool paused = false;

        private bool HowToPlayScreenFlag = false;
        private bool QuitQnFlag = false;
        /// <summary>
        /// True while Yes is highlighted in the quit question and false while No is; it starts on
        /// Yes.
        /// </summary>
        private bool QuitQnYesNoFlag = true;

        public Entity HowToPlayScreen;
        public Entity PauseMenu;
        public Entity Resume;
        public Entity ResumeHighlight;
        public Entity HowToPlay;
        public Entity HowToPlayHighlight;
        public Entity Options;
        public Entity OptionsHighlight;
        public Entity Quit;
        public Entity QuitHighlight;
        public Entity Back;
        public Entity BackHighlight;
        public Entity Quitqn;
        public Entity Yes;
        public Entity YesHighlight;
        public Entity No;
        public Entity NoHighlight;

        /// <summary>
        /// Hides every menu entity so the scene starts with no pause UI showing.
        /// </summary>
        public override void Init()
        {
            this.PauseMenu.SetActive(false);
            Resume.SetActive(false);
            HowToPlay.SetActive(false);
            Options.SetActive(false);
            Quit.SetActive(false);
            Back.SetActive(false);
            ResumeHighlight.SetActive(false);
            HowToPlayHighlight.SetActive(false);
            OptionsHighlight.SetActive(false);
            QuitHighlight.SetActive(false);
            BackHighlight.SetActive(false);
            HowToPlayScreen.SetActive(false);
            Quitqn.SetActive(false);
            No.SetActive(false);
            NoHighlight.SetActive(false);
            Yes.SetActive(false);
            YesHighlight.SetActive(false);
        }
        public override void Update()
        {
            // Cleared each frame, so a value given through SetCurrentInput lasts only until the
            // next Update.
            currentInputs = Actions.NULL;
            if (Input.IsKeyTriggered(escape))
            {
                paused = !paused;
                // global pause
                SceneManager.isPaused = !SceneManager.isPaused;

                // Unpausing drops both sub-screen flags, so the next escape opens the pause list
                // rather than a leftover sub-screen.
                if (!SceneManager.isPaused)
                {
                    HowToPlayScreenFlag = false;
                    QuitQnFlag = false;
                }
            }

            if (SceneManager.isPaused)
            {
                // Pause list view: the four buttons are turned on, and the quit-question and back
                // entities are turned off before the highlight is applied.
                if (!HowToPlayScreenFlag && !QuitQnFlag)
                {
                    HowToPlayScreen.SetActive(false);
                    this.PauseMenu.SetActive(true);
                    Resume.SetActive(true);
                    HowToPlay.SetActive(true);
                    Options.SetActive(true);
                    Quit.SetActive(true);
                    BackHighlight.SetActive(false);
                    Quitqn.SetActive(false);
                    Yes.SetActive(false);
                    YesHighlight.SetActive(false);
                    No.SetActive(false);
                    NoHighlight.SetActive(false);

                    this.PauseMenu.SetActive(true);
                    if (Input.IsKeyTriggered(up))
                    {
                        // Up raises the enum value, moving Quit → Options → HowtoPlay → Resume;
                        // down lowers it.
                        currentMenu++;
                    }

                    if (Input.IsKeyTriggered(down))
                    {
                        currentMenu--;
                    }
                    // Clamps to the Quit..Resume range instead of wrapping. From Quit, a down
                    // press gives Back and is set back to Quit; from Resume, an up press gives
                    // NULL and is set back to Resume.
                    if (currentMenu <= MenuState.Back)
                    {
                        currentMenu = MenuState.Quit;
                    }
                    else if (currentMenu >= MenuState.Resume)
                    {
                        currentMenu = MenuState.Resume;
                    }

                    // Each case shows the chosen entry's highlight and restores its neighbours to
                    // plain, which covers the entry just left after a single step.
                    switch (currentMenu)
                    {
                        case MenuState.Resume:
                            HowToPlay.SetActive(true);
                            HowToPlayHighlight.SetActive(false);
                            Resume.SetActive(false);
                            ResumeHighlight.SetActive(true);
                            break;
                        case MenuState.HowtoPlay:
                            Resume.SetActive(true);
                            ResumeHighlight.SetActive(false);
                            HowToPlay.SetActive(false);
                            HowToPlayHighlight.SetActive(true);
                            Options.SetActive(true);
                            OptionsHighlight.SetActive(false);
                            break;
                        case MenuState.Options:
                            HowToPlay.SetActive(true);
                            HowToPlayHighlight.SetActive(false);
                            Options.SetActive(false);
                            OptionsHighlight.SetActive(true);
                            Quit.SetActive(true);
                            QuitHighlight.SetActive(false);
                            break;
                        case MenuState.Quit:
                            Options.SetActive(true);
                            OptionsHighlight.SetActive(false);
                            Quit.SetActive(false);
                            QuitHighlight.SetActive(true);
                            break;
                    }

                }
                else if (QuitQnFlag)
                {
                    Quitqn.SetActive(true);
                    // Left only switches from Yes to No and right only from No to Yes, so further
                    // presses do nothing once that side is reached.
                    if (Input.IsKeyTriggered(left))
                    {
                        if (QuitQnYesNoFlag)
                        {
                            QuitQnYesNoFlag = !QuitQnYesNoFlag;
                        }
                    }
                    if (Input.IsKeyTriggered(right))
                    {
                        if (!QuitQnYesNoFlag)
                        {
                            QuitQnYesNoFlag = !QuitQnYesNoFlag;
                        }
                    }
                    if (QuitQnYesNoFlag)
                    {
                        Yes.SetActive(false);
                        YesHighlight.SetActive(true);
                        No.SetActive(true);
                        NoHighlight.SetActive(false);
                    }
                    else
                    {
                        Yes.SetActive(true);
                        YesHighlight.SetActive(false);
                        No.SetActive(false);
                        NoHighlight.SetActive(true);
                    }
                }
                else
                {

                    // How-to-play view: the pause list and its highlights are hidden, and the back
                    // highlight is shown over the screen.
                    HowToPlayScreen.SetActive(true);
                    this.PauseMenu.SetActive(false);
                    Resume.SetActive(false);
                    HowToPlay.SetActive(false);
                    Options.SetActive(false);
                    Quit.SetActive(false);
                    ResumeHighlight.SetActive(false);
                    HowToPlayHighlight.SetActive(false);
                    OptionsHighlight.SetActive(false);
                    QuitHighlight.SetActive(false);
                    BackHighlight.SetActive(true);
                }
            }
            else
            {
                // Hiding everything each frame while unpaused also clears whichever view was
                // showing when the game resumed.
                this.PauseMenu.SetActive(false);
                Resume.SetActive(false);
                HowToPlay.SetActive(false);
                Options.SetActive(false);
                Quit.SetActive(false);
                Back.SetActive(false);
                ResumeHighlight.SetActive(false);
                HowToPlayHighlight.SetActive(false);
                OptionsHighlight.SetActive(false);
                QuitHighlight.SetActive(false);
                BackHighlight.SetActive(false);
                HowToPlayScreen.SetActive(false);
                Quitqn.SetActive(false);
                Yes.SetActive(false);
                YesHighlight.SetActive(false);
                No.SetActive(false);
                NoHighlight.SetActive(false);
            }


            // Enter acts on the view chosen by the flags, checked in the order how-to-play, quit
            // question, then pause list.
            if (Input.IsKeyTriggered(enter))
            {
                if (HowToPlayScreenFlag)
                {
                    if (Input.IsKeyTriggered(enter))
                    {
                        // Leaving how-to-play brings back the pause list on the next frame.
                        HowToPlayScreenFlag = false;
                    }
                }
                else if (QuitQnFlag)
                {
                    if (QuitQnYesNoFlag)
                    {
                        // Yes closes the application; No clears QuitQnFlag and returns to the
                        // pause list.
                        SceneManager.ExitApplication();
                    }
                    else
                    {
                        QuitQnFlag = !QuitQnFlag;
                    }
                }
                else if (SceneManager.isPaused)
                {
                    switch (currentMenu)
                    {
                        case MenuState.Resume:
                            // Unpauses through the local flag, so paused and SceneManager.isPaused
                            // both end false as long as they were in step.
                            paused = !paused;
                            SceneManager.isPaused = paused;
                            break;
                        case MenuState.HowtoPlay:
                            HowToPlayScreenFlag = true;
                            // Opening how-to-play also moves the highlight to Resume, which is
                            // what shows on return.
                            currentMenu = MenuState.Resume;
                            break;
                        case MenuState.Options:
                            break;
                        case MenuState.Quit:
                            QuitQnFlag = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value set by SetCurrentInput since the last Update, or NULL.
        /// </summary>
        public Actions GetCurrentInput()
        {
            return currentInputs;
        }

        public void SetCurrentInput(Actions a)
        {
            currentInputs = a;
        }
    }

}
