/*
 * Runs an in-game pause menu as a state machine that is rebuilt every frame. Escape flips both a
 * local pause flag and the scene-wide SceneManager.isPaused, and turns player controls on or off
 * through the InputManager script. While the scene is paused, Update switches on currentMenuState:
 * it re-applies which entities are shown, reads keys, and moves between the main list, the
 * how-to-play screen, the options sliders and a yes/no confirmation. That confirmation is shared
 * by Quit, Restart and Credits; isRestart and isCredits decide what Yes does. A sine pulse driven
 * by menuTimer scales the highlighted button from base scales that Init captures, so Init must run
 * before Update.
 */
using System;
using System.Linq;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class PauseMenu : MonoBehaviour
    {
        /// <summary>
        /// menuTimer wraps at 2π seconds. The pulse uses sin(menuTimer * 2), which completes
        /// exactly two periods over 0..2π, so the wrap lands where the sine is back at 0 and the
        /// highlight does not visibly jump.
        /// </summary>
        private const float MENU_TIMER_MAX = 2.0f * MathF.PI;

        //BLOW UP Circle option animation
        private const float BUTTON_BLOWUP_SIZE_MIN = 0.5f;
        /// <summary>
        /// Original scale of the Yes button, read in Init. The No button is also set to this value,
        /// so both share Yes's starting scale.
        /// </summary>
        private Vector2D YesNoButtonSize;
        /// <summary>
        /// Gap between 110% and 100% of YesNoButtonSize. Adding pulse (0..1) times this to the base
        /// gives a scale between 100% and 110%.
        /// </summary>
        private Vector2D YesNoButtonSizeDifference;

        //Button scale for Blow up animation
        private const float BUTTON_SIZE_MAX = 1.1f;
        Vector2D buttonBlowUpMinSize;
        /// <summary>
        /// Equals 10% of buttonsize because buttonsizeMin is the base scale. For a base of (2, 1)
        /// this is (0.2, 0.1), so a pulse of 0.5 scales the highlighted button to (2.1, 1.05).
        /// </summary>
        Vector2D buttonsizeDifference;
        /// <summary>
        /// Base scale read from PlayButton in Init. SetActiveButton writes it to all six main-menu
        /// buttons every frame, so they all take PlayButton's original scale.
        /// </summary>
        Vector2D buttonsize;
        Vector2D buttonsizeMin;
        Vector2D buttonsizeMax;
        //Entities for Main Menu
        public Entity HowToPlayScreen;
        public Entity Background;
        public Entity PlayButton;
        public Entity HowToPlayButton;
        public Entity OptionsButton;
        public Entity QuitButton;
        public Entity BackButton;

        // entities for Quit
        public Entity QuitQn;
        public Entity YesButton;
        public Entity NoButton;

        //entities for Options
        public Entity BGM;
        public Entity OptionsBackButton;
        public Entity BGMSlider;
        public Entity SFXSlider;
        public Entity BGMText;
        public Entity SFXText;
        public Entity BGMKnob;
        public Entity SFXKnob;
        public Entity Creditsbutton;

        //Sprites

        public Entity AreYouSure;
        public Entity menuArrow;
        public Entity YesNoArrow;

        //InputManager
        public Entity InputManager;
        public Entity SettingsMinVolumeSFX;
        public Entity SettingsMaxVolumeSFX;
        public Entity SettingsMinVolumeBGM;
        public Entity SettingsMaxVolumeBGM;

        //Restart
        public Entity restartButton;

        public enum Inputs : int
        {
            moveUp = 0,
            moveLeft,
            moveDown,
            moveRight,
            interact,
            NULL
        }

        /// <summary>
        /// Bindable keys. Each direction or confirm check also accepts a fixed extra key: W/A/S/D
        /// for directions, and Space and Enter for confirm. enter and interact both default to X.
        /// </summary>
        public Keycode up = Keycode.PE_KEY_UP;
        public Keycode left = Keycode.PE_KEY_LEFT;
        public Keycode down = Keycode.PE_KEY_DOWN;
        public Keycode right = Keycode.PE_KEY_RIGHT;
        public Keycode interact = Keycode.PE_KEY_X;
        public Keycode escape = Keycode.PE_KEY_ESCAPE;
        public Keycode enter = Keycode.PE_KEY_X;


        /// <summary>
        /// NULL only holds until Init sets MainMenu.
        /// </summary>
        public enum MenuState : int
        {
            MainMenu = 0,
            HowToPlay,
            Options,
            Credits,
            Quit,
            NULL
        }
        //used to navigate between main menu, how to play, and options
        private MenuState currentMenuState = MenuState.NULL;

        /// <summary>
        /// Main-menu navigation adds or subtracts 1 from this value and wraps within Quit..Resume,
        /// so the order of the members is the navigation order. Back (0) and NULL fall outside that
        /// range and are never selected from the main menu.
        /// </summary>
        public enum MainMenuActiveButton : int
        {
            Back = 0,
            Quit,
            Credits,
            Options,
            HowtoPlay,
            Restart,
            Resume,
            NULL
        }

        //used to navigate through the main menu
        private MainMenuActiveButton currentButton = MainMenuActiveButton.NULL;

        /// <summary>
        /// Flipped only by Escape and by the Resume button, together with SceneManager.isPaused.
        /// Its negation is what is passed to ToggleControls.
        /// </summary>
        private bool isPaused = false;
        /// <summary>
        /// isRestart and isCredits choose what Yes does in the Quit state. When both are false, Yes
        /// loads the main menu scene.
        /// </summary>
        private bool isRestart = false;

        /// <summary>
        /// Not reset when entering the Quit state, so the confirmation opens with the last choice
        /// made; at startup Yes is selected.
        /// </summary>
        private bool yesSelected = true;
        /// <summary>
        /// Takes values 0..2 on the how-to-play screen. It is 2 on entry and 0 means Back is
        /// highlighted; it is reset to 2 on leaving.
        /// </summary>
        private int howtoplayFlag = 2;

        /// <summary>
        /// Options selection: 0 is the BGM knob, 1 the SFX knob, 2 Back. It is kept when leaving,
        /// so reopening Options keeps the last selection.
        /// </summary>
        private int optionsKeyIndex = 0;
        /// <summary>
        /// Used as the highest index, not a count: the wrap logic treats 0..2 as the valid range.
        /// </summary>
        private int totalOptionsButtons = 2;
        /// <summary>
        /// Seconds since the last wrap or reset, kept in 0..2π. It feeds both pulse calculations.
        /// </summary>
        private float menuTimer = 0.0f;

        private bool isCredits = false;

        /// <summary>
        /// Shows or hides every options-screen entity together and puts the Options back button in
        /// its default look. Because of that, the Options case sets the hover look after calling
        /// this each frame.
        /// </summary>
        void SetOptionScreen(bool _active)
        {
            //On or Off bgm slider functions if its
            //in the options scene or not
            //-------Options stuff-------
            BGMText.SetActive(_active);
            BGMSlider.SetActive(_active);
            SFXText.SetActive(_active);
            SFXSlider.SetActive(_active);
            BGMKnob.SetActive(_active);
            SFXKnob.SetActive(_active);
            SettingsMinVolumeSFX.SetActive(_active);
            SettingsMaxVolumeSFX.SetActive(_active);
            SettingsMinVolumeBGM.SetActive(_active);
            SettingsMaxVolumeBGM.SetActive(_active);
            OptionsBackButton.SetActive(_active);
            OptionsBackButton.GetComponent<UIComponent>().SetToDefault();
        }

        /// <summary>
        /// Puts the menu in its first state and captures the base button scales. The menu entities
        /// shown here are hidden again by Update's unpaused branch until Escape opens the menu.
        /// </summary>
        public override void Init()
        {
            //first page navigation 
            currentMenuState = MenuState.MainMenu;
            currentButton = MainMenuActiveButton.Resume;

            //main menu entities
            HowToPlayScreen.SetActive(false);
            Background.SetActive(true);
            PlayButton.SetActive(true);
            HowToPlayButton.SetActive(true);
            OptionsButton.SetActive(true);
            Creditsbutton.SetActive(true);
            QuitButton.SetActive(true);
            menuArrow.SetActive(true);
            restartButton.SetActive(true);

            BackButton.SetActive(false);

            //Exit off
            QuitQn.SetActive(false);
            YesButton.SetActive(false);
            NoButton.SetActive(false);
            YesNoArrow.SetActive(false);
            AreYouSure.SetActive(false);

            //On or Off options screen
            SetOptionScreen(false);

            // Starts the "BGM" clip through this entity's AudioComponent once at startup.
            GetComponent<AudioComponent>().PlaySFX("BGM");

            //Animation scaling creation
            {
                // Scales are captured here because Update overwrites button scales every frame.
                // Reading them later could pick up an already pulsed value.
                buttonsize = PlayButton.GetComponent<Transform>().scale;
                buttonBlowUpMinSize = new Vector2D(buttonsize.x * BUTTON_BLOWUP_SIZE_MIN, buttonsize.y * BUTTON_BLOWUP_SIZE_MIN);
                buttonsizeMin = buttonsize;
                buttonsizeMax = new Vector2D(buttonsize.x * BUTTON_SIZE_MAX, buttonsize.y * BUTTON_SIZE_MAX);
                buttonsizeDifference =  buttonsizeMax-buttonsizeMin;

                // Only YesButton's scale is read; NoButton is later given this same base.
                YesNoButtonSize = YesButton.GetComponent<Transform>().scale;
                Vector2D YesNoButtonSizeMax = new Vector2D(YesNoButtonSize.x * BUTTON_SIZE_MAX, YesNoButtonSize.y * BUTTON_SIZE_MAX);
                YesNoButtonSizeDifference = YesNoButtonSizeMax - YesNoButtonSize;            
            }
        }

        public override void Update()
        {
            // Adds the frame time, then wraps. For example, 6.27 + 0.016 = 6.286 reaches 2π (about
            // 6.283), so the timer goes back to 0.
            if (MENU_TIMER_MAX <= (menuTimer += (float)Time.deltaTime))
                menuTimer = 0;

            // Escape works from any screen and both opens and closes the menu. Opening always
            // lands on the main list with Resume highlighted, and clears any pending restart or
            // credits choice.
            if (Input.IsKeyTriggered(escape))
            {
                isPaused = !isPaused;
                // This scene-wide flag is the one the check below reads to decide whether to run
                // the menu. The local isPaused is flipped alongside it to drive ToggleControls.
                SceneManager.isPaused = !SceneManager.isPaused;
                currentButton = MainMenuActiveButton.Resume;
                currentMenuState = MenuState.MainMenu;
                isRestart = false;
                isCredits = false;
                // Player controls are enabled while unpaused and disabled while paused.
                InputManager.GetScript<InputManager>().ToggleControls(!isPaused);
            }

            //enter paused state
            if (SceneManager.isPaused)
            {
                // Each case re-applies visibility on every frame rather than only on transitions.
                // A state change made inside a case therefore shows on the next frame's pass.
                switch (currentMenuState)
                {
                    case MenuState.MainMenu:
                        //activate objects
                        Background.SetActive(true);
                        PlayButton.SetActive(true);
                        HowToPlayButton.SetActive(true);
                        OptionsButton.SetActive(true);
                        Creditsbutton.SetActive(true);
                        QuitButton.SetActive(true);
                        restartButton.SetActive(true);

                        menuArrow.SetActive(true);


                        //deactivate objects

                        HowToPlayScreen.SetActive(false);

                        BackButton.SetActive(false);

                        QuitQn.SetActive(false);
                        YesButton.SetActive(false);
                        NoButton.SetActive(false);
                        AreYouSure.SetActive(false);
                        YesNoArrow.SetActive(false);

                        SetOptionScreen(false);

                        // Up adds 1. From Resume (6) this gives 7, which is past Resume, so the
                        // selection wraps to Quit (1).
                        if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            currentButton += 1;
                            if (currentButton > MainMenuActiveButton.Resume)
                            {
                                currentButton = MainMenuActiveButton.Quit;
                            }
                        }
                        else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            // Down subtracts 1. From Quit (1) this gives Back (0), which is below
                            // Quit, so the selection wraps to Resume.
                            currentButton -= 1;
                            if (currentButton < MainMenuActiveButton.Quit)
                            {
                                currentButton = MainMenuActiveButton.Resume;
                            }
                        }

                        // Runs after navigation so this frame already draws the new selection.
                        SetActiveButton();
                        //check for which button that is clicked on 
                        if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                            switch (currentButton)
                            {
                                // Same double toggle and control hand-back as Escape. State and
                                // button are already MainMenu and Resume here, so nothing else
                                // needs resetting.
                                case MainMenuActiveButton.Resume:
                                    //close menu
                                    isPaused = !isPaused;
                                    SceneManager.isPaused = !SceneManager.isPaused;
                                    InputManager.GetScript<InputManager>().ToggleControls(!isPaused);
                                    break;
                                // Restart, Credits and Quit all open the same confirmation. The
                                // flag set here decides what Yes does; plain Quit leaves both
                                // flags false.
                                case MainMenuActiveButton.Restart:
                                    isRestart = true;
                                    currentMenuState = MenuState.Quit;
                                    break;
                                case MainMenuActiveButton.HowtoPlay:
                                    Debug.Log("Change To How To Play Screen");
                                    currentMenuState = MenuState.HowToPlay;
                                    break;
                                case MainMenuActiveButton.Options:
                                    Debug.Log("Change To Options Scene");
                                    currentMenuState = MenuState.Options;
                                    break;
                                case MainMenuActiveButton.Credits:
                                    isCredits = true;
                                    currentMenuState = MenuState.Quit;
                                    break;
                                case MainMenuActiveButton.Quit:
                                    // Only this entry resets the timer, so the Yes/No pulse starts
                                    // from its midpoint of 0.5. Restart and Credits keep the
                                    // running timer.
                                    menuTimer = 0f;
                                    Debug.Log("Change To Quit Scene");
                                    currentMenuState = MenuState.Quit;
                                    break;
                                default:
                                    break;
                            }
                        }




                        break;
                    case MenuState.HowToPlay:
                        // Hides the main list and the confirmation, and shows the instructions
                        // screen with its back button.
                        Background.SetActive(false);
                        PlayButton.SetActive(false);
                        HowToPlayButton.SetActive(false);
                        OptionsButton.SetActive(false);
                        Creditsbutton.SetActive(false);
                        QuitButton.SetActive(false);
                        QuitQn.SetActive(false);
                        YesButton.SetActive(false);
                        NoButton.SetActive(false);
                        AreYouSure.SetActive(false);
                        menuArrow.SetActive(false);
                        YesNoArrow.SetActive(false);
                        restartButton.SetActive(false);
                        HowToPlayScreen.SetActive(true);
                        BackButton.SetActive(true);
                        SetOptionScreen(false);
                        BackButton.GetComponent<UIComponent>().SetToHovered();

                        if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            // Up, for example, takes 2 to 3, which wraps to 0 (Back). Down takes 2
                            // to 1, and 0 wraps to 2.
                            howtoplayFlag++;
                            if (howtoplayFlag > 2)
                            {
                                howtoplayFlag = 0;
                            }
                        }
                        else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            howtoplayFlag--;
                            if (howtoplayFlag < 0)
                            {
                                howtoplayFlag = 2;
                            }
                        }

                        // One flag gives three looks: 2 leaves both plain, 1 hovers the screen,
                        // and 0 shows the screen in its clicked look with Back hovered.
                        switch (howtoplayFlag)
                        {
                            case 2: //how to play
                                HowToPlayScreen.GetComponent<UIComponent>().SetToDefault();
                                BackButton.GetComponent<UIComponent>().SetToDefault();
                                break;
                            case 1:
                                HowToPlayScreen.GetComponent<UIComponent>().SetToHovered();
                                BackButton.GetComponent<UIComponent>().SetToDefault();
                                break;
                            default: //back button
                                HowToPlayScreen.GetComponent<UIComponent>().SetToClicked();
                                BackButton.GetComponent<UIComponent>().SetToHovered();
                                break;
                        }

                        // Confirm only returns when Back (flag 0) is highlighted. The flag goes
                        // back to 2 so the next visit starts on the screen itself.
                        if (Input.IsKeyTriggered(escape) || (howtoplayFlag == 0 && (Input.IsKeyTriggered(enter) ||
                        Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))))
                        {
                            howtoplayFlag = 2;
                            GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                            currentMenuState = MenuState.MainMenu;
                            currentButton = MainMenuActiveButton.Resume;
                        }

                        break;
                    case MenuState.Options:
                        // Background is not touched in this state, so it stays as the previous
                        // state left it, which is active when coming from the main list.
                        PlayButton.SetActive(false);
                        HowToPlayButton.SetActive(false);
                        OptionsButton.SetActive(false);
                        Creditsbutton.SetActive(false);
                        QuitButton.SetActive(false);
                        QuitQn.SetActive(false);
                        YesButton.SetActive(false);
                        NoButton.SetActive(false);
                        menuArrow.SetActive(false);
                        restartButton.SetActive(false);
                        AreYouSure.SetActive(false);
                        YesNoArrow.SetActive(false);
                        //On or Off options screen
                        SetOptionScreen(true);
                        HowToPlayScreen.SetActive(false);
                        BackButton.SetActive(false);

                        //Switch which slider to move
                        if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                        {
                            // Up lowers the index and wraps 0 to totalOptionsButtons (2).
                            // Otherwise the prefix decrement's result is assigned, so 2 becomes 1.
                            // No move sound is played on this screen.
                            optionsKeyIndex = optionsKeyIndex - 1 < 0 ? totalOptionsButtons : --optionsKeyIndex;
                        }
                        else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                        {
                            // Down raises the index and wraps past 2 to 0.
                            optionsKeyIndex = optionsKeyIndex + 1 > totalOptionsButtons ? 0 : ++optionsKeyIndex;
                        }

                        switch (optionsKeyIndex)
                        {
                            case 0:
                                BGMKnob.GetComponent<UIComponent>().SetToHovered();
                                SFXKnob.GetComponent<UIComponent>().SetToDefault();
                                OptionsBackButton.GetComponent<UIComponent>().SetToDefault();

                                // IsKeyPressed reacts while the key is held, so volume changes at
                                // 0.5 per second and is clamped to [0, 1]. Going from full to
                                // silent takes 2 seconds; at 60 fps each frame changes it by about
                                // 0.0083.
                                if (Input.IsKeyPressed(left) || Input.IsKeyPressed(Keycode.PE_KEY_A))
                                    AudioManager.m_globalVolume_BGM = MathF.Max(AudioManager.m_globalVolume_BGM - 0.5f * (float)Time.deltaTime, 0);
                                else if (Input.IsKeyPressed(right) || Input.IsKeyPressed(Keycode.PE_KEY_D))
                                    AudioManager.m_globalVolume_BGM = MathF.Min(AudioManager.m_globalVolume_BGM + 0.5f * (float)Time.deltaTime, 1);

                                // Logs every frame while the BGM knob is selected.
                                Debug.Log("global volume BGM: " + AudioManager.m_globalVolume_BGM);
                                break;
                            case 1:
                                SFXKnob.GetComponent<UIComponent>().SetToHovered();
                                BGMKnob.GetComponent<UIComponent>().SetToDefault();
                                OptionsBackButton.GetComponent<UIComponent>().SetToDefault();

                                if (Input.IsKeyPressed(left) || Input.IsKeyPressed(Keycode.PE_KEY_A))
                                    AudioManager.m_globalVolume_SFX = MathF.Max(AudioManager.m_globalVolume_SFX - 0.5f * (float)Time.deltaTime, 0);
                                else if (Input.IsKeyPressed(right) || Input.IsKeyPressed(Keycode.PE_KEY_D))
                                    AudioManager.m_globalVolume_SFX = MathF.Min(AudioManager.m_globalVolume_SFX + 0.5f * (float)Time.deltaTime, 1);

                                Debug.Log("global volume SFX: " + AudioManager.m_globalVolume_SFX);
                                break;
                            case 2:
                                OptionsBackButton.GetComponent<UIComponent>().SetToHovered();
                                SFXKnob.GetComponent<UIComponent>().SetToDefault();
                                BGMKnob.GetComponent<UIComponent>().SetToDefault();
                                break;
                            default:
                                break;
                        }


                        //key stroke to move sliders
                        float newBGMSliderValue = AudioManager.m_globalVolume_BGM * 1.8f;
                        float newSFXSliderValue = AudioManager.m_globalVolume_SFX * 1.8f;

                        //set which knob based on index
                        BGMKnob.GetComponent<Transform>().translate = new Vector2D(-0.9f + newBGMSliderValue, BGMKnob.GetComponent<Transform>().translate.y);
                        SFXKnob.GetComponent<Transform>().translate = new Vector2D(-0.9f + newSFXSliderValue, SFXKnob.GetComponent<Transform>().translate.y);

                        //check for which button that is clicked on 
                        if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                        {
                            // Confirm only acts on Back (index 2). On either knob it does nothing.
                            switch (optionsKeyIndex)
                            {
                                case 2:
                                    GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                                    currentMenuState = MenuState.MainMenu;
                                    currentButton = MainMenuActiveButton.Resume;
                                    break;
                            }
                        }

                        break;
                    // Shared yes/no confirmation for Quit, Restart and Credits. It hides the main
                    // list and shows the dialog, question and arrow.
                    case MenuState.Quit:

                        //deactivate objects
                        Background.SetActive(false);
                        PlayButton.SetActive(false);
                        HowToPlayButton.SetActive(false);
                        OptionsButton.SetActive(false);
                        Creditsbutton.SetActive(false);
                        QuitButton.SetActive(false);
                        menuArrow.SetActive(false);
                        restartButton.SetActive(false);

                        //activate objects
                        AreYouSure.SetActive(true);
                        YesNoArrow.SetActive(true);
                        QuitQn.SetActive(true);
                        YesButton.SetActive(true);
                        NoButton.SetActive(true);

                        SetOptionScreen(false);

                        // Pulse in 0..1. A timer of 0 gives 0.5, π/4 gives 1 (full 110%), and 3π/4
                        // gives 0 (base size).
                        float yesNoPulse = ((float)Math.Sin((menuTimer * 2)) + 1) * (0.5f);

                        // Left picks No and right picks Yes. The arrow x positions below (-0.62
                        // for No, 0.25 for Yes) place No to the left. Resetting the timer restarts
                        // the new highlight's pulse from the midpoint.
                        if (Input.IsKeyTriggered(left) || Input.IsKeyTriggered(Keycode.PE_KEY_A))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            yesSelected = false;
                            menuTimer = 0;
                        }
                        else if (Input.IsKeyTriggered(right) || Input.IsKeyTriggered(Keycode.PE_KEY_D))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                            yesSelected = true;
                            menuTimer = 0;
                        }

                        // The unselected button is reset to base scale every frame, so it does not
                        // keep a pulsed size from when it was selected.
                        if (yesSelected)
                        {
                            YesButton.GetComponent<UIComponent>().SetToHovered();
                            NoButton.GetComponent<UIComponent>().SetToDefault();
                            YesButton.GetComponent<Transform>().scale = YesNoButtonSize + YesNoButtonSizeDifference * yesNoPulse;
                            NoButton.GetComponent<Transform>().scale = YesNoButtonSize;
                            YesNoArrow.GetComponent<Transform>().translate = new Vector2D(0.25f, YesNoArrow.GetComponent<Transform>().translate.y);

                        }
                        else
                        {
                            YesButton.GetComponent<UIComponent>().SetToDefault();
                            NoButton.GetComponent<UIComponent>().SetToHovered();
                            YesButton.GetComponent<Transform>().scale = YesNoButtonSize;
                            NoButton.GetComponent<Transform>().scale = YesNoButtonSize + YesNoButtonSizeDifference * yesNoPulse;
                            YesNoArrow.GetComponent<Transform>().translate = new Vector2D(-0.62f, YesNoArrow.GetComponent<Transform>().translate.y);
                        }

                        if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                        {
                            GetComponent<AudioComponent>().PlaySFX("ButtonClick");

                            menuTimer = 0;

                            if (yesSelected)
                            {
                                //close game
                                SceneManager.isPaused = !SceneManager.isPaused;
                                GetComponent<AudioComponent>().StopAllSFX();
                                // These breaks leave the whole switch, which skips the main-menu
                                // load below. isCredits is checked before isRestart.
                                if (isCredits)
                                {
                                    isCredits = false;
                                    SceneManager.ChangeScene("Credits.scn");
                                    break;
                                }
                                else if (isRestart)
                                {
                                    isCredits = false;
                                    // Reloads the current scene by its own name.
                                    SceneManager.ChangeScene(SceneManager.GetSceneName());
                                    break;
                                }
                                // Neither flag is set, so plain Quit loads the main menu scene.
                                SceneManager.ChangeScene("MainMenu.scn");
                            }
                            else
                            {
                                // No clears both flags, so a later Yes reached through the Quit
                                // button goes to the main menu; the view returns to the main list
                                // on Resume.
                                isCredits = false;
                                isRestart = false;
                                currentMenuState = MenuState.MainMenu;
                                currentButton = MainMenuActiveButton.Resume;
                            }
                        }
                        break;
                }


            }
            else //to make all enities deactivate when not in pause
            {
                // Runs on every unpaused frame and keeps all menu entities hidden, including the
                // ones Init showed, so the menu appears only after Escape.
                HowToPlayScreen.SetActive(false);
                Background.SetActive(false);
                PlayButton.SetActive(false);
                HowToPlayButton.SetActive(false);
                OptionsButton.SetActive(false);
                Creditsbutton.SetActive(false);
                QuitButton.SetActive(false);
                menuArrow.SetActive(false);
                YesNoArrow.SetActive(false);
                AreYouSure.SetActive(false);
                BackButton.SetActive(false);
                restartButton.SetActive(false);
                QuitQn.SetActive(false);
                YesButton.SetActive(false);
                NoButton.SetActive(false);
                SetOptionScreen(false);
            }

        }

        /// <summary>
        /// Draws the main list. It first gives all six buttons their default look and base scale,
        /// then hovers and pulses only currentButton and moves the arrow to it. Resetting first
        /// means a button loses its highlight as soon as the selection moves away.
        /// </summary>
        private void SetActiveButton()
        {
            PlayButton.SetActive(true);
            PlayButton.GetComponent<UIComponent>().SetToDefault();
            PlayButton.GetComponent<Transform>().scale = buttonsize;

            HowToPlayButton.SetActive(true);
            HowToPlayButton.GetComponent<UIComponent>().SetToDefault();
            HowToPlayButton.GetComponent<Transform>().scale = buttonsize;

            OptionsButton.SetActive(true);
            OptionsButton.GetComponent<UIComponent>().SetToDefault();
            OptionsButton.GetComponent<Transform>().scale = buttonsize;

            Creditsbutton.SetActive(true);
            Creditsbutton.GetComponent<UIComponent>().SetToDefault();
            Creditsbutton.GetComponent<Transform>().scale = buttonsize;

            QuitButton.SetActive(true);
            QuitButton.GetComponent<UIComponent>().SetToDefault();
            QuitButton.GetComponent<Transform>().scale = buttonsize;

            restartButton.SetActive(true);
            restartButton.GetComponent<UIComponent>().SetToDefault();
            restartButton.GetComponent<Transform>().scale = buttonsize;


            menuArrow.SetActive(true);

            // Same pulse formula as the confirmation, so highlights on both screens follow the
            // same timer.
            float pulse = ((float)Math.Sin((menuTimer * 2)) + 1) * (0.5f);
            //grow active button
            switch (currentButton)
            {
                case MainMenuActiveButton.Resume:

                    PlayButton.GetComponent<UIComponent>().SetToHovered();
                    PlayButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    // The arrow's x is fixed per button, and its y is copied from the button so
                    // the arrow lines up wherever the button is placed.
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.3f, PlayButton.GetComponent<Transform>().translate.y);
                    break;
                case MainMenuActiveButton.Restart:
                    restartButton.GetComponent<UIComponent>().SetToHovered();
                    restartButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.3f, restartButton.GetComponent<Transform>().translate.y);
                    break;
                case MainMenuActiveButton.HowtoPlay:

                    HowToPlayButton.GetComponent<UIComponent>().SetToHovered();
                    HowToPlayButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.36f, HowToPlayButton.GetComponent<Transform>().translate.y);
                    break;
                case MainMenuActiveButton.Options:

                    OptionsButton.GetComponent<UIComponent>().SetToHovered();
                    OptionsButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.25f, OptionsButton.GetComponent<Transform>().translate.y);
                    break;
                case MainMenuActiveButton.Credits:

                    Creditsbutton.GetComponent<UIComponent>().SetToHovered();
                    Creditsbutton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.26f, Creditsbutton.GetComponent<Transform>().translate.y);
                    break;

                case MainMenuActiveButton.Quit:

                    QuitButton.GetComponent<UIComponent>().SetToHovered();
                    QuitButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                    menuArrow.GetComponent<Transform>().translate = new Vector2D(-0.53f, QuitButton.GetComponent<Transform>().translate.y);
                    break;
                // Back and NULL highlight nothing and leave the arrow where it was; main-menu
                // navigation never selects them.
                default:
                    break;
            }
        }
    }
}
