/*
 * Runs a keyboard-driven main menu as a per-frame state machine over MenuState: main menu,
 * how-to-play, options, quit confirmation and level select. Init records the base scales and
 * positions of buttons and background pieces. On every frame, Update reapplies the visibility of
 * each menu entity for the current state, reads triggered keys to move a selection index, and
 * switches state or scene on confirm. Two wrapping timers feed sine pulses: menuTimer drives the
 * highlighted button's scale pulse and is zeroed when the selection changes, and BGTimer drives
 * the idle background motion. Selections are stepped with enum arithmetic, so the declared order
 * of the selection enums is the navigation order.
 */
using System.Runtime.CompilerServices;
using System;
using System.Linq;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts {
class MainMenu : MonoBehaviour
{

    public enum Inputs
    {
        moveUp,
        moveLeft,
        moveDown,
        moveRight,
        interact,
        NULL,
    }

    /// <summary>
    /// Update's switch has a branch for every value except NULL, which is only the field's value
    /// before Init sets MainMenu; Quit is the yes/no confirmation screen, not an immediate exit.
    /// </summary>
    public enum MenuState
    {
        MainMenu,
        HowToPlay,
        Options,
        Quit,
        LevelSelect,
        NULL,
    }

    /// <summary>
    /// Main-menu navigation adds or subtracts one from this enum and wraps between Quit (1) and
    /// Resume (5), so the declared order is the cycle order; Back (0) and NULL lie outside that
    /// range and are never reached by stepping.
    /// </summary>
    public enum MainMenuActiveButton
    {
        Back,
        Quit,
        Credits,
        Options,
        HowtoPlay,
        Resume,
        NULL,
    }
    /// <summary>
    /// Level-select navigation also steps by integer value, from Back = 0 up to Tutorial = 4,
    /// wrapping at both ends, so reordering these members changes which button up and down reach
    /// next.
    /// </summary>
    public enum LevelSelectState
    {
        Back,
        Three,
        Two,
        One,
        Tutorial,
    }

    /// <summary>
    /// Directional keys read by the states; Update also accepts W, A, S and D alongside each of
    /// them.
    /// </summary>
    public Keycode up = Keycode.PE_KEY_UP;
    public Keycode left = Keycode.PE_KEY_LEFT;
    public Keycode down = Keycode.PE_KEY_DOWN;
    public Keycode right = Keycode.PE_KEY_RIGHT;
    public Keycode interact = Keycode.PE_KEY_X;
    /// <summary>
    /// Checked before the state switch in every state, and also tested again by the HowToPlay exit
    /// in the same frame.
    /// </summary>
    public Keycode escape = Keycode.PE_KEY_ESCAPE;
    /// <summary>
    /// Confirm key; every state also accepts Enter and Space as confirm.
    /// </summary>
    public Keycode enter = Keycode.PE_KEY_X;

    /// <summary>
    /// Update rewrites the visibility of these entities on every frame according to the state, and
    /// several also have their scale, position or UIComponent state changed each frame.
    /// </summary>
    public Entity HowToPlayScreen;
    public Entity GameTitleBanner;
    public Entity Background;
    public Entity PlayButton;
    public Entity HowToPlayButton;
    public Entity OptionsButton;
    public Entity QuitButton;
    public Entity BackButton;
    public Entity OptionsBackground;
    public Entity OptionsBackButton;
    public Entity BGMSlider;
    public Entity SFXSlider;
    public Entity QuitQn;
    public Entity YesButton;
    public Entity NoButton;
    public Entity RightGuard;
    public Entity RightTentacle;
    public Entity LeftTentacle;
    public Entity BGMText;
    public Entity SFXText;
    public Entity BGMKnob;
    public Entity SFXKnob;
    public Entity Creditsbutton;
    public Entity MenuArrow;
    public Entity AreyouSureQn;
    public Entity quitArrow;
    public Entity levelSelectHeader;
    public Entity leveltutorialButton;
    public Entity level1Button;
    public Entity level2Button;
    public Entity level3Button;
    public Entity levelSelectArrow;
    public Entity levelSelectBack;
    public Entity SettingsMinVolumeSFX;
    public Entity SettingsMaxVolumeSFX;
    public Entity SettingsMinVolumeBGM;
    public Entity SettingsMaxVolumeBGM;

    /// <summary>
    /// Wrap point of menuTimer; the pulses use sin(menuTimer * 2), whose period is π, so wrapping
    /// at 2π lands exactly on the end of two full cycles and the pulse does not jump.
    /// </summary>
    const float MENU_TIMER_MAX = (float)(Math.PI * 2.0);
    const float BUTTON_BLOWUP_SIZE_MIN = 0.5f;
    /// <summary>
    /// Init multiplies the base button scale by this factor, so a highlighted button grows by up to
    /// 10 percent.
    /// </summary>
    const float BUTTON_SIZE_MAX = 1.1f;
    /// <summary>
    /// Computed once in Init from PlayButton's scale; buttonsize is the rest size that every
    /// main-menu and level-select pulse is added to. Example: a base of (1, 1) gives a max of (1.1,
    /// 1.1) and a difference of (0.1, 0.1).
    /// </summary>
    Vector2D buttonsizeDifference, buttonsize, buttonsizeMin, buttonsizeMax;
    /// <summary>
    /// Rest scale of the Yes/No buttons, taken from YesButton in Init, and the extra 10 percent
    /// that the selected one pulses up to.
    /// </summary>
    Vector2D YesNoButtonSize;
    Vector2D YesNoButtonSizeDifference;

    /// <summary>
    /// Wrap point of BGTimer; 10π is five full periods of the sine in BackgroundAnimation, so the
    /// background loop also wraps without a jump.
    /// </summary>
    const float BGTIMER_MAX = (float)(Math.PI * 10.0);
    const int BG_TIMER_MAX_IN_S = 5;

    /// <summary>
    /// Base transforms captured in Init; BackgroundAnimation adds its offsets to these each frame
    /// rather than to the current values, so the motion never accumulates.
    /// </summary>
    Vector2D RightTentacle_scale;
    Vector2D LeftTentacle_scale;
    Vector2D RightGuard_translate;

    /// <summary>
    /// Both start as NULL and are set by Init; previousButton trails currentButton until the end of
    /// Update, which lets Update detect a change and restore the old button's size.
    /// </summary>
    MenuState currentMenuState = MenuState.NULL;
    MainMenuActiveButton currentButton = MainMenuActiveButton.NULL;
    MainMenuActiveButton previousButton = MainMenuActiveButton.NULL;
    /// <summary>
    /// Level-select cursor, starting on Tutorial; the previous value is kept only so
    /// ResetPreviousLevelSelectButton knows which button to shrink back.
    /// </summary>
    LevelSelectState levelselectstate = LevelSelectState.Tutorial;
    LevelSelectState previouslevelselectstate = LevelSelectState.Tutorial;
    bool quitFlag = false;
    /// <summary>
    /// Quit-screen choice; opening the screen does not reset it, so the last choice carries over to
    /// the next visit.
    /// </summary>
    bool yesSelected = true;

    /// <summary>
    /// HowToPlay cursor in the range 0 to 2, starting at 2. At 2 both elements show their default
    /// state, 1 hovers the screen, and 0 marks the screen clicked and hovers the back button;
    /// confirm only leaves at 0.
    /// </summary>
    int howtoplayFlag = 2;
    /// <summary>
    /// Options cursor: 0 is the BGM knob, 1 the SFX knob and 2 the back button. totalOptionsButtons
    /// holds the highest index (2) rather than the number of entries (3), and the wrap checks
    /// compare against it directly.
    /// </summary>
    int optionsKeyIndex = 0;
    int totalOptionsButtons = 2;
    /// <summary>
    /// Seconds accumulated each frame, wrapped at MENU_TIMER_MAX and BGTIMER_MAX respectively.
    /// </summary>
    float menuTimer = 0;
    float BGTimer = 0;
    /// <summary>
    /// Restores the button named by previousButton to the rest scale from Init, undoing the pulse
    /// SetActiveButton left on it. Update calls this only on frames where currentButton differs
    /// from previousButton, before copying the new value over; NULL leaves everything unchanged.
    /// </summary>
    void ResetPreviousButtonSize()
    {
        switch (previousButton)
        {
            case MainMenuActiveButton.Back:
                BackButton.GetComponent<Transform>().scale = buttonsize;
                break;
            case MainMenuActiveButton.Quit:
                QuitButton.GetComponent<Transform>().scale = buttonsize;
                break;
            case MainMenuActiveButton.Options:
                OptionsButton.GetComponent<Transform>().scale = buttonsize;
                break;
            case MainMenuActiveButton.Credits:
                Creditsbutton.GetComponent<Transform>().scale = buttonsize;
                break;
            case MainMenuActiveButton.HowtoPlay:
                HowToPlayButton.GetComponent<Transform>().scale = buttonsize;
                break;
            case MainMenuActiveButton.Resume:
                PlayButton.GetComponent<Transform>().scale = buttonsize;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Gives the background pieces a slow breathing motion. Each term maps sin into the range 0 to
    /// 1 via (sin + 1) * 0.5, then scales that to the offset size. The two tentacles share the
    /// phase offset π/10 and move together, while the guard uses π/20.
    /// </summary>
    void BackgroundAnimation()
    {
        float rightTentacletimer = ((float)Math.Sin(BGTimer + (Math.PI * (1.0f / 10.0f))) + 1) * 0.5f;
        // Example at BGTimer = 0: sin(π/10) ≈ 0.309 gives a factor of ≈ 0.655, so the right
        // tentacle is about 0.131 wider than its base; the extra width always stays between 0 and
        // 0.2.
        float RightTentacle_ScaleX = rightTentacletimer * 0.2f;

        float leftTentacletimer = ((float)Math.Sin(BGTimer + (Math.PI * (1.0f / 10.0f))) + 1) * 0.5f;
        // Extra tentacle height stays between 0 and 0.1.
        float LeftTentacle_ScaleY = leftTentacletimer * 0.1f;

        float rightguardtimer = ((float)Math.Sin(BGTimer + (Math.PI * (1.0f / 20.0f))) + 1) * 0.5f;
        // The guard's lift stays between 0 and 0.1 above the position captured in Init.
        float rightguardtranslateY = rightguardtimer * 0.1f;

        // Each write is base plus offset; only one axis of each transform moves, and the other
        // keeps its captured base.
        RightGuard.GetComponent<Transform>().translate = new Vector2D(RightGuard_translate.x, RightGuard_translate.y + rightguardtranslateY);
        LeftTentacle.GetComponent<Transform>().scale = new Vector2D(LeftTentacle_scale.x, LeftTentacle_scale.y + LeftTentacle_ScaleY);
        RightTentacle.GetComponent<Transform>().scale = new Vector2D(RightTentacle_scale.x + RightTentacle_ScaleX, RightTentacle_scale.y);
    }
    /// <summary>
    /// Shows or hides the volume controls and their background as one group. The back button is
    /// reset to its default UI state on every call, including in Options, where the highlight is
    /// reapplied later in the same frame if index 2 is selected.
    /// </summary>
    void SetOptionScreen(bool _active)
    {
        BGMText.SetActive(_active);
        BGMSlider.SetActive(_active);
        SFXText.SetActive(_active);
        SFXSlider.SetActive(_active);
        BGMKnob.SetActive(_active);
        SFXKnob.SetActive(_active);
        OptionsBackButton.SetActive(_active);
        OptionsBackButton.GetComponent<UIComponent>().SetToDefault();
        SettingsMinVolumeSFX.SetActive(_active);
        SettingsMaxVolumeSFX.SetActive(_active);
        SettingsMinVolumeBGM.SetActive(_active);
        SettingsMaxVolumeBGM.SetActive(_active);
        OptionsBackground.SetActive(_active);
    }

    /// <summary>
    /// Shows or hides every level-select element, the arrow included; UI states are handled
    /// separately by SetLevelSelectToDefault.
    /// </summary>
    void SetLevelSelectScreen(bool _active)
    {
        levelSelectHeader.SetActive(_active);
        leveltutorialButton.SetActive(_active);
        level1Button.SetActive(_active);
        level2Button.SetActive(_active);
        level3Button.SetActive(_active);
        levelSelectBack.SetActive(_active);
        levelSelectArrow.SetActive(_active);
    }
    /// <summary>
    /// Puts every level-select element into its default UI state. The LevelSelect branch calls this
    /// each frame before hovering the selected button, so the hover follows the cursor with no
    /// leftover highlight.
    /// </summary>
    void SetLevelSelectToDefault()
    {
        levelSelectHeader.GetComponent<UIComponent>().SetToDefault();
        leveltutorialButton.GetComponent<UIComponent>().SetToDefault();
        level1Button.GetComponent<UIComponent>().SetToDefault();
        level2Button.GetComponent<UIComponent>().SetToDefault();
        level3Button.GetComponent<UIComponent>().SetToDefault();
        levelSelectBack.GetComponent<UIComponent>().SetToDefault();
        levelSelectArrow.GetComponent<UIComponent>().SetToDefault();
    }

    // Called when started
    public override void Init()
    {
        // Set initial active states
        currentMenuState = MenuState.MainMenu;
        // Opens on the main menu with Play selected; previousButton is set to match, so the first
        // Update does not treat this as a selection change.
        currentButton = MainMenuActiveButton.Resume;
        previousButton = currentButton;
        // Sets the visibility for the first frame; Update rewrites it on every later frame from
        // the state.
        HowToPlayScreen.SetActive(false);
        GameTitleBanner.SetActive(true);
        Background.SetActive(true);
        PlayButton.SetActive(true);
        HowToPlayButton.SetActive(true);
        OptionsButton.SetActive(true);
        Creditsbutton.SetActive(true);
        QuitButton.SetActive(true);
        MenuArrow.SetActive(true);
        BackButton.SetActive(false);
        AreyouSureQn.SetActive(false);
        QuitQn.SetActive(false);
        YesButton.SetActive(false);
        NoButton.SetActive(false);
        quitArrow.SetActive(false);
        SetOptionScreen(false);
        // Started once here; the transitions to levels and the quit path call StopAllSFX
        // beforehand.
        GetComponent<AudioComponent>().PlaySFX("BGM");

        // Base sizes must be read here, before any pulse has changed a button's scale, because
        // every later pulse and reset works from these values.
        buttonsize = PlayButton.GetComponent<Transform>().scale;
        buttonsizeMin = buttonsize;
        buttonsizeMax = new Vector2D(buttonsize.x * BUTTON_SIZE_MAX, buttonsize.y * BUTTON_SIZE_MAX);
        buttonsizeDifference = buttonsizeMax - buttonsizeMin;

        // The same 10 percent growth is applied to the Yes/No pair, measured from YesButton only;
        // NoButton is also set to this rest scale in the Quit state.
        YesNoButtonSize = YesButton.GetComponent<Transform>().scale;
        Vector2D YesNoButtonSizeMax = new Vector2D(YesNoButtonSize.x * BUTTON_SIZE_MAX, YesNoButtonSize.y * BUTTON_SIZE_MAX);
        YesNoButtonSizeDifference = YesNoButtonSizeMax - YesNoButtonSize;

        // Captured once so BackgroundAnimation can offset from fixed bases.
        RightGuard_translate = RightGuard.GetComponent<Transform>().translate;
        LeftTentacle_scale = LeftTentacle.GetComponent<Transform>().scale;
        RightTentacle_scale = RightTentacle.GetComponent<Transform>().scale;

    }

    // Called every frame
    public override void Update()
    {
        // Camera zoom is forced to 0.45 on every frame regardless of state.
        GetComponent<CameraComponent>().zoom = 0.45f;
        // Both timers advance every frame in every state, so the pulses keep running even on
        // screens that do not show them.
        menuTimer += (float)Time.deltaTime;
        if (menuTimer >= MENU_TIMER_MAX)
            menuTimer = 0.0f;

        BGTimer += (float)Time.deltaTime;
        if (BGTimer >= BGTIMER_MAX)
            BGTimer = 0.0f;

        if (Input.IsKeyTriggered(escape))
            quitFlag = !quitFlag;

        // Main Menu State
        switch (currentMenuState)
        {
            // The main menu shows its own elements and hides those of every other screen on each
            // frame, so the screen is correct one frame after any state change.
            case MenuState.MainMenu:
                Background.SetActive(true);
                GameTitleBanner.SetActive(true);
                PlayButton.SetActive(true);
                HowToPlayButton.SetActive(true);
                OptionsButton.SetActive(true);
                Creditsbutton.SetActive(true);
                QuitButton.SetActive(true);
                MenuArrow.SetActive(true);
                HowToPlayScreen.SetActive(false);
                BackButton.SetActive(false);
                RightGuard.SetActive(true);
                RightTentacle.SetActive(true);
                LeftTentacle.SetActive(true);
                BackgroundAnimation();
                QuitQn.SetActive(false);
                YesButton.SetActive(false);
                NoButton.SetActive(false);
                AreyouSureQn.SetActive(false);
                quitArrow.SetActive(false);
                SetOptionScreen(false);
                // Every state except Options sets the options cursor back to the BGM knob, so
                // Options always opens on it.
                optionsKeyIndex = 0;
                SetLevelSelectScreen(false);
                // Up raises the enum value. Example: Options (3) becomes HowtoPlay (4), while
                // Resume (5) would become 6 and wraps to Quit (1).
                if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                    currentButton = currentButton + 1;
                    if (currentButton > MainMenuActiveButton.Resume)
                    {
                        currentButton = MainMenuActiveButton.Quit;
                    }
                }
                else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                    // Down lowers the value; Quit (1) would become Back (0) and wraps to Resume
                    // (5), so Back is never selected here.
                    currentButton = currentButton - 1;
                    if (currentButton < MainMenuActiveButton.Quit)
                    {
                        currentButton = MainMenuActiveButton.Resume;
                    }
                }
                // Runs after navigation so the new selection is highlighted in the same frame; the
                // old button's scale is restored only at the end of Update.
                SetActiveButton();
                if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                    switch (currentButton)
                    {
                        case MainMenuActiveButton.Resume:
                            // menuTimer is zeroed on entering LevelSelect and Quit so their pulses
                            // start from the midpoint, since sin(0) gives a pulse of 0.5.
                            menuTimer = 0.0f;
                            currentMenuState = MenuState.LevelSelect;
                            break;
                        case MainMenuActiveButton.HowtoPlay:
                            currentMenuState = MenuState.HowToPlay;
                            break;
                        case MainMenuActiveButton.Credits:
                            // Credits is a separate scene, so no menu state is set here.
                            SceneManager.ChangeScene("Credits.scn");
                            break;
                        case MainMenuActiveButton.Options:
                            currentMenuState = MenuState.Options;
                            break;
                        case MainMenuActiveButton.Quit:
                            menuTimer = 0.0f;
                            currentMenuState = MenuState.Quit;
                            break;
                        default:
                            break;
                    }
                }
                break;
            //How To Play State
            case MenuState.HowToPlay:
                // How To Play hides the menu, the background and its animated pieces, and shows
                // the instructions screen with its back button.
                Background.SetActive(false);
                GameTitleBanner.SetActive(false);
                PlayButton.SetActive(false);
                HowToPlayButton.SetActive(false);
                OptionsButton.SetActive(false);
                Creditsbutton.SetActive(false);
                QuitButton.SetActive(false);
                QuitQn.SetActive(false);
                YesButton.SetActive(false);
                NoButton.SetActive(false);
                quitArrow.SetActive(false);
                MenuArrow.SetActive(false);
                AreyouSureQn.SetActive(false);
                RightGuard.SetActive(false);
                RightTentacle.SetActive(false);
                LeftTentacle.SetActive(false);
                HowToPlayScreen.SetActive(true);
                BackButton.SetActive(true);
                SetOptionScreen(false);
                optionsKeyIndex = 0;
                SetLevelSelectScreen(false);
                // Up steps howtoplayFlag through 2, 0, 1, 2 and down through 2, 1, 0, 2, wrapping
                // at both ends.
                if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonMove");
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
                // Any value other than 1 or 2 falls to default, which gives the visuals for state
                // 0.
                switch (howtoplayFlag)
                {
                    case 2:
                        HowToPlayScreen.GetComponent<UIComponent>().SetToDefault();
                        BackButton.GetComponent<UIComponent>().SetToDefault();
                        break;
                    case 1:
                        HowToPlayScreen.GetComponent<UIComponent>().SetToHovered();
                        BackButton.GetComponent<UIComponent>().SetToDefault();
                        break;
                    default:
                        HowToPlayScreen.GetComponent<UIComponent>().SetToClicked();
                        BackButton.GetComponent<UIComponent>().SetToHovered();
                        break;
                }
                // && binds tighter than ||, so escape exits from any cursor position while confirm
                // exits only when howtoplayFlag is 0. The flag is reset to 2 so the next visit
                // starts with nothing highlighted.
                if (Input.IsKeyTriggered(escape) || howtoplayFlag == 0 && (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER)))
                {
                    howtoplayFlag = 2;
                    GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                    currentMenuState = MenuState.MainMenu;
                    // Returning reselects Play; because currentButton now differs from
                    // previousButton, the check at the end of Update restores the How To Play
                    // button's scale.
                    currentButton = MainMenuActiveButton.Resume;
                }
                break;
            //Options State
            case MenuState.Options:
                // Options hides the menu and the main background entity; SetOptionScreen shows
                // OptionsBackground and the volume controls instead.
                Background.SetActive(false);
                GameTitleBanner.SetActive(false);
                PlayButton.SetActive(false);
                HowToPlayButton.SetActive(false);
                OptionsButton.SetActive(false);
                Creditsbutton.SetActive(false);
                QuitButton.SetActive(false);
                MenuArrow.SetActive(false);
                RightGuard.SetActive(false);
                RightTentacle.SetActive(false);
                LeftTentacle.SetActive(false);
                quitArrow.SetActive(false);
                QuitQn.SetActive(false);
                YesButton.SetActive(false);
                NoButton.SetActive(false);
                BackButton.SetActive(false);
                AreyouSureQn.SetActive(false);
                SetOptionScreen(true);
                SetLevelSelectScreen(false);
                if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                {
                    // Pre-decrement, then wrap: from 0 the index becomes -1 and is replaced by
                    // totalOptionsButtons (2). No move sound is played in this state.
                    optionsKeyIndex = (--optionsKeyIndex) < 0 ? totalOptionsButtons : optionsKeyIndex;
                }
                else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                {
                    // From 2 the index becomes 3, which is above totalOptionsButtons, and wraps to
                    // 0.
                    optionsKeyIndex = (++optionsKeyIndex) > totalOptionsButtons ? 0 : optionsKeyIndex;
                }

                switch (optionsKeyIndex)
                {
                    case 0:
                        BGMKnob.GetComponent<UIComponent>().SetToHovered();
                        SFXKnob.GetComponent<UIComponent>().SetToDefault();
                        OptionsBackButton.GetComponent<UIComponent>().SetToDefault();
                        // Uses IsKeyPressed rather than IsKeyTriggered, so holding the key slides
                        // the volume at 0.5 per second, clamped to 0 to 1; a full sweep takes two
                        // seconds, and at 60 frames per second each frame moves it by about
                        // 0.0083.
                        if (Input.IsKeyPressed(left) || Input.IsKeyPressed(Keycode.PE_KEY_A))
                            AudioManager.m_globalVolume_BGM = MathF.Max(AudioManager.m_globalVolume_BGM - 0.5f * (float)Time.deltaTime, 0);
                        else if (Input.IsKeyPressed(right) || Input.IsKeyPressed(Keycode.PE_KEY_D))
                            AudioManager.m_globalVolume_BGM = MathF.Min(AudioManager.m_globalVolume_BGM + 0.5f * (float)Time.deltaTime, 1);
                        // Logs the value every frame while the BGM knob is selected, whether or
                        // not it changed.
                        Debug.Log("global volume BGM: " + AudioManager.m_globalVolume_BGM);
                        break;
                    case 1:
                        SFXKnob.GetComponent<UIComponent>().SetToHovered();
                        BGMKnob.GetComponent<UIComponent>().SetToDefault();
                        OptionsBackButton.GetComponent<UIComponent>().SetToDefault();
                        if (Input.IsKeyPressed(left) || Input.IsKeyPressed(Keycode.PE_KEY_A))
                        {
                            // Same rate and clamp as the BGM volume.
                            AudioManager.m_globalVolume_SFX = MathF.Max(AudioManager.m_globalVolume_SFX - 0.5f * (float)Time.deltaTime, 0);
                        }
                        else if (Input.IsKeyPressed(right) || Input.IsKeyPressed(Keycode.PE_KEY_D))
                        {
                            AudioManager.m_globalVolume_SFX = MathF.Min(AudioManager.m_globalVolume_SFX + 0.5f * (float)Time.deltaTime, 1);
                        }
                        Debug.Log("global volume SFX: " + AudioManager.m_globalVolume_SFX);
                        break;
                    // Index 2 only highlights the back button; leaving is handled by the confirm
                    // check below.
                    case 2:
                        OptionsBackButton.GetComponent<UIComponent>().SetToHovered();
                        SFXKnob.GetComponent<UIComponent>().SetToDefault();
                        BGMKnob.GetComponent<UIComponent>().SetToDefault();
                        break;
                }

                // Knob positions follow the volume even when a knob is not selected: x = -0.9 +
                // volume * 1.8 maps 0 to -0.9 and 1 to 0.9, so a volume of 0.5 puts the knob at 0.
                // The y coordinate is kept.
                float BGMKnobX = AudioManager.m_globalVolume_BGM * 1.8f;
                float SFXKnobX = AudioManager.m_globalVolume_SFX * 1.8f;

                BGMKnob.GetComponent<Transform>().translate = new Vector2D(-0.9f + BGMKnobX, BGMKnob.GetComponent<Transform>().translate.y);
                SFXKnob.GetComponent<Transform>().translate = new Vector2D(-0.9f + SFXKnobX, SFXKnob.GetComponent<Transform>().translate.y);


                // Confirm on a knob does nothing; only index 2 returns to the main menu, and this
                // state has no escape check.
                if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                {
                    switch (optionsKeyIndex)
                    {
                        case 2:
                            GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                            currentMenuState = MenuState.MainMenu;
                            currentButton = MainMenuActiveButton.Resume;
                            break;
                        default:
                            break;
                    }
                }
                break;
            //Quit State
            case MenuState.Quit:
                // The quit confirmation hides everything except the question texts, the Yes/No
                // pair and their arrow.
                Background.SetActive(false);
                GameTitleBanner.SetActive(false);
                PlayButton.SetActive(false);
                HowToPlayButton.SetActive(false);
                OptionsButton.SetActive(false);
                Creditsbutton.SetActive(false);
                QuitButton.SetActive(false);
                MenuArrow.SetActive(false);
                RightGuard.SetActive(false);
                RightTentacle.SetActive(false);
                LeftTentacle.SetActive(false);
                quitArrow.SetActive(true);
                AreyouSureQn.SetActive(true);
                QuitQn.SetActive(true);
                YesButton.SetActive(true);
                NoButton.SetActive(true);
                SetOptionScreen(false);
                optionsKeyIndex = 0;
                SetLevelSelectScreen(false);
                // Pulse factor between 0 and 1 from menuTimer, using the same formula as
                // SetActiveButton. It is computed before the key check, so on a frame where the
                // choice switches the old timer value is used once.
                float yesNoPulse = ((float)Math.Sin(menuTimer * 2) + 1) * 0.5f;

                // Left picks No and right picks Yes; each zeroes menuTimer so the newly selected
                // button starts its pulse at the midpoint.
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

                // The selected button pulses between its rest scale and 10 percent larger while
                // the other is held at the rest scale; the arrow's x jumps to one of two fixed
                // values and its y is left unchanged.
                if (yesSelected)
                {
                    YesButton.GetComponent<UIComponent>().SetToHovered();
                    NoButton.GetComponent<UIComponent>().SetToDefault();
                    YesButton.GetComponent<Transform>().scale = YesNoButtonSize + YesNoButtonSizeDifference * yesNoPulse;
                    NoButton.GetComponent<Transform>().scale = YesNoButtonSize;
                    quitArrow.GetComponent<Transform>().translate = new Vector2D(0.25f, quitArrow.GetComponent<Transform>().translate.y);
                }
                else
                {
                    YesButton.GetComponent<UIComponent>().SetToDefault();
                    NoButton.GetComponent<UIComponent>().SetToHovered();
                    YesButton.GetComponent<Transform>().scale = YesNoButtonSize;
                    NoButton.GetComponent<Transform>().scale = YesNoButtonSize + YesNoButtonSizeDifference * yesNoPulse;
                    quitArrow.GetComponent<Transform>().translate = new Vector2D(-0.62f, quitArrow.GetComponent<Transform>().translate.y);
                }

                if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                    menuTimer = 0.0f;
                    // Yes stops audio and then exits the application; No returns to the main menu
                    // with Play selected.
                    if (yesSelected)
                    {
                        GetComponent<AudioComponent>().StopAllSFX();
                        SceneManager.ExitApplication();
                    }
                    else
                    {
                        currentMenuState = MenuState.MainMenu;
                        currentButton = MainMenuActiveButton.Resume;
                    }
                }
                break;
            //Level Select State
            case MenuState.LevelSelect:
                // Level select keeps the background and its animation but hides the title and the
                // main-menu buttons.
                Background.SetActive(true);
                GameTitleBanner.SetActive(false);
                PlayButton.SetActive(false);
                HowToPlayButton.SetActive(false);
                OptionsButton.SetActive(false);
                Creditsbutton.SetActive(false);
                QuitButton.SetActive(false);
                MenuArrow.SetActive(false);
                HowToPlayScreen.SetActive(false);
                BackButton.SetActive(false);
                QuitQn.SetActive(false);
                YesButton.SetActive(false);
                NoButton.SetActive(false);
                AreyouSureQn.SetActive(false);
                quitArrow.SetActive(false);
                SetOptionScreen(false);
                optionsKeyIndex = 0;
                BackgroundAnimation();
                SetLevelSelectScreen(true);
                // All elements are reset to their default UI state every frame before the selected
                // one is hovered below.
                SetLevelSelectToDefault();

                if (Input.IsKeyTriggered(up) || Input.IsKeyTriggered(Keycode.PE_KEY_W))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                    // The old button's scale is reset before the cursor moves, because the pulse
                    // below only ever writes the newly selected button; menuTimer is zeroed so the
                    // new pulse starts at the midpoint.
                    previouslevelselectstate = levelselectstate;
                    ResetPreviousLevelSelectButton();
                    menuTimer = 0.0f;
                    // Up raises the value, so Back goes to Three, then Two, One and Tutorial;
                    // Tutorial (4) would become 5 and wraps to Back (0).
                    levelselectstate = levelselectstate + 1;
                    if (levelselectstate > LevelSelectState.Tutorial)
                        levelselectstate = LevelSelectState.Back;
                }
                else if (Input.IsKeyTriggered(down) || Input.IsKeyTriggered(Keycode.PE_KEY_S))
                {
                    previouslevelselectstate = levelselectstate;
                    ResetPreviousLevelSelectButton();
                    menuTimer = 0.0f;
                    GetComponent<AudioComponent>().PlaySFX("ButtonMove");
                    // Down lowers the value; Back (0) would become -1 and wraps to Tutorial (4).
                    levelselectstate = levelselectstate - 1;
                    if (levelselectstate < LevelSelectState.Back)
                        levelselectstate = LevelSelectState.Tutorial;
                }

                // Pulse factor between 0 and 1. The selected button's scale runs from buttonsize
                // up to 1.1 times buttonsize, and the arrow takes that button's y while keeping
                // its own x.
                float pulse = ((float)Math.Sin(menuTimer * 2) + 1) * 0.5f;
                switch (levelselectstate)
                {
                    case LevelSelectState.Tutorial:
                        leveltutorialButton.GetComponent<UIComponent>().SetToHovered();
                        leveltutorialButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                        levelSelectArrow.GetComponent<Transform>().translate = new Vector2D(levelSelectArrow.GetComponent<Transform>().translate.x, leveltutorialButton.GetComponent<Transform>().translate.y);
                        break;
                    case LevelSelectState.One:
                        level1Button.GetComponent<UIComponent>().SetToHovered();
                        level1Button.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                        levelSelectArrow.GetComponent<Transform>().translate = new Vector2D(levelSelectArrow.GetComponent<Transform>().translate.x, level1Button.GetComponent<Transform>().translate.y);
                        break;
                    case LevelSelectState.Two:
                        level2Button.GetComponent<UIComponent>().SetToHovered();
                        level2Button.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                        levelSelectArrow.GetComponent<Transform>().translate = new Vector2D(levelSelectArrow.GetComponent<Transform>().translate.x, level2Button.GetComponent<Transform>().translate.y);
                        break;
                    case LevelSelectState.Three:
                        level3Button.GetComponent<UIComponent>().SetToHovered();
                        level3Button.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                        levelSelectArrow.GetComponent<Transform>().translate = new Vector2D(levelSelectArrow.GetComponent<Transform>().translate.x, level3Button.GetComponent<Transform>().translate.y);
                        break;
                    case LevelSelectState.Back:
                        levelSelectBack.GetComponent<UIComponent>().SetToHovered();
                        levelSelectBack.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                        levelSelectArrow.GetComponent<Transform>().translate = new Vector2D(levelSelectArrow.GetComponent<Transform>().translate.x, levelSelectBack.GetComponent<Transform>().translate.y);
                        break;
                    default:
                        break;
                }

                if (Input.IsKeyTriggered(enter) || Input.IsKeyTriggered(Keycode.PE_KEY_SPACE) || Input.IsKeyTriggered(Keycode.PE_KEY_ENTER))
                {
                    GetComponent<AudioComponent>().PlaySFX("ButtonClick");
                    // Each level choice stops audio before changing scene. Back resets the Back
                    // button's scale, puts the cursor on Tutorial for the next visit and returns
                    // to the main menu.
                    switch (levelselectstate)
                    {
                        case LevelSelectState.Tutorial:
                            GetComponent<AudioComponent>().StopAllSFX();
                            SceneManager.ChangeScene("TutorialLevel.scn");
                            break;
                        case LevelSelectState.One:
                            GetComponent<AudioComponent>().StopAllSFX();
                            SceneManager.ChangeScene("Level1.scn");
                            break;
                        case LevelSelectState.Two:
                            GetComponent<AudioComponent>().StopAllSFX();
                            SceneManager.ChangeScene("Level2.scn");
                            break;
                        case LevelSelectState.Three:
                            GetComponent<AudioComponent>().StopAllSFX();
                            SceneManager.ChangeScene("Level3.scn");
                            break;
                        case LevelSelectState.Back:
                            menuTimer = 0.0f;
                            previouslevelselectstate = levelselectstate;
                            ResetPreviousLevelSelectButton();
                            levelselectstate = LevelSelectState.Tutorial;
                            currentMenuState = MenuState.MainMenu;
                            break;
                        default:
                            break;
                    }
                }
                break;
        }

        // These shortcut keys are checked after the state switch, in every menu state, using
        // IsKeyPressed; unlike the level-select path, no StopAllSFX call comes before them.
        if (Input.IsKeyPressed(Keycode.PE_KEY_F1))
        {
            SceneManager.ChangeScene("Level1.scn");
        }
        if (Input.IsKeyPressed(Keycode.PE_KEY_F2))
        {
            SceneManager.ChangeScene("Level2.scn");
        }
        if (Input.IsKeyPressed(Keycode.PE_KEY_F3))
        {
            SceneManager.ChangeScene("Level3.scn");
        }

        // Runs after every state so a selection change made anywhere this frame restores the old
        // main-menu button's scale and restarts the pulse from the midpoint; previousButton is
        // updated last so the reset targets the old value.
        if (previousButton != currentButton)
        {
            ResetPreviousButtonSize();
            menuTimer = 0;
            previousButton = currentButton;
        }
    }

    /// <summary>
    /// Redraws the main-menu buttons each frame: all five are shown and set to default, then the
    /// one named by currentButton is hovered and pulsed, and the arrow moves to its y. Example:
    /// with menuTimer at π/4, sin(π/2) = 1 gives a pulse of 1 and the full 1.1 times scale; at 0
    /// the pulse is 0.5.
    /// </summary>
    void SetActiveButton()
    {
        PlayButton.SetActive(true);
        PlayButton.GetComponent<UIComponent>().SetToDefault();
        HowToPlayButton.SetActive(true);
        HowToPlayButton.GetComponent<UIComponent>().SetToDefault();
        OptionsButton.SetActive(true);
        OptionsButton.GetComponent<UIComponent>().SetToDefault();
        Creditsbutton.SetActive(true);
        Creditsbutton.GetComponent<UIComponent>().SetToDefault();
        QuitButton.SetActive(true);
        QuitButton.GetComponent<UIComponent>().SetToDefault();
        MenuArrow.SetActive(true);

        float pulse = ((float)Math.Sin(menuTimer * 2) + 1) * 0.5f;



        // Back and NULL fall to default, which leaves every button in its default state and the
        // arrow where it was.
        switch (currentButton)
        {
            case MainMenuActiveButton.Resume:
                PlayButton.GetComponent<UIComponent>().SetToHovered();
                PlayButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                MenuArrow.GetComponent<Transform>().translate = new Vector2D(MenuArrow.GetComponent<Transform>().translate.x, PlayButton.GetComponent<Transform>().translate.y);
                break;
            case MainMenuActiveButton.HowtoPlay:
                HowToPlayButton.GetComponent<UIComponent>().SetToHovered();
                HowToPlayButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                MenuArrow.GetComponent<Transform>().translate = new Vector2D(MenuArrow.GetComponent<Transform>().translate.x, HowToPlayButton.GetComponent<Transform>().translate.y);
                break;
            case MainMenuActiveButton.Options:
                OptionsButton.GetComponent<UIComponent>().SetToHovered();
                OptionsButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                MenuArrow.GetComponent<Transform>().translate = new Vector2D(MenuArrow.GetComponent<Transform>().translate.x, OptionsButton.GetComponent<Transform>().translate.y);
                break;
            case MainMenuActiveButton.Credits:
                Creditsbutton.GetComponent<UIComponent>().SetToHovered();
                Creditsbutton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                MenuArrow.GetComponent<Transform>().translate = new Vector2D(MenuArrow.GetComponent<Transform>().translate.x, Creditsbutton.GetComponent<Transform>().translate.y);
                break;
            case MainMenuActiveButton.Quit:
                QuitButton.GetComponent<UIComponent>().SetToHovered();
                QuitButton.GetComponent<Transform>().scale = buttonsize + buttonsizeDifference * pulse;
                MenuArrow.GetComponent<Transform>().translate = new Vector2D(MenuArrow.GetComponent<Transform>().translate.x, QuitButton.GetComponent<Transform>().translate.y);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the button named by previouslevelselectstate to a literal scale of (1, 1) rather than
    /// the buttonsize captured in Init, so the two match only if that captured scale is (1, 1).
    /// Callers store the old cursor in previouslevelselectstate before calling this.
    /// </summary>
    void ResetPreviousLevelSelectButton()
    {
        switch (previouslevelselectstate)
        {
            case LevelSelectState.Tutorial:
                leveltutorialButton.GetComponent<Transform>().scale = new Vector2D(1, 1);
                break;
            case LevelSelectState.One:
                level1Button.GetComponent<Transform>().scale = new Vector2D(1, 1);
                break;
            case LevelSelectState.Two:
                level2Button.GetComponent<Transform>().scale = new Vector2D(1, 1);
                break;
            case LevelSelectState.Three:
                level3Button.GetComponent<Transform>().scale = new Vector2D(1, 1);
                break;
            case LevelSelectState.Back:
                levelSelectBack.GetComponent<Transform>().scale = new Vector2D(1, 1);
                break;
            default:
                break;
        }
    }
}
}
