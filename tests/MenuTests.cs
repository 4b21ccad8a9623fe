/*
 * Tests each menu scene by scripting held keys against frame numbers. Each test then checks which
 * objects are active, the UI state of each button, knob positions and the log. The scenes covered
 * are the main menu, the keyboard-driven UI manager, the pause menu, the in-game pause UI, the
 * game-over menu and the credits. Where an action must fall on one exact frame, the log line is
 * matched with that frame's bracketed number. Several tests call Start more than once to run a
 * second key script from a new start of the scene.
 */
using CSharpScripts.ManagedCodes;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    public class MainMenuTests : EngineTest
    {
        [Fact]
        public void PlayOpensLevelSelectAndDownThenXStartsLevelOne()
        {
            // Each script line holds a key on one frame or over a range of frames. Here X on Play
            // opens level select, S moves down to level 1 and X starts it.
            Start("scenes/menus/MainMenu.scene", "3 hold X\n5 hold S\n7 hold X");
            RunTo(1);
            Assert.True(Printed("Menu PlaySFX \"BGM\""));
            // On the first frame the menu music is logged, the camera zoom is 0.45 and only the
            // top-level buttons show.
            Assert.Equal(0.45f, Entity("Menu").Get<CameraComponentData>().zoom);
            Assert.True(Active("PlayButton") && Active("QuitButton"));
            Assert.False(Active("HowToPlayScreen") || Active("BGMKnob") || Active("level1Button"));

            RunTo(5);
            Assert.True(Active("leveltutorialButton") && Active("level1Button") && Active("levelSelectBack"));
            Assert.False(Active("PlayButton"));
            Assert.Equal(UIState.Hovered, UI("level1Button"));
            // The arrow follows the height of the hovered button.
            Assert.Equal(Position("level1Button").y, Position("levelSelectArrow").y);

            RunTo(7);
            // Starting the level stops all sounds on the same frame as the scene change.
            Assert.True(Printed("[7] Menu StopAllSFX"));
            Assert.True(Printed("[7] ChangeScene \"Level1.scn\""));

            Start("scenes/menus/MainMenu.scene", "3 hold X\n5 hold UP\n7 hold X\n9 hold X"); // Back, then the level select again
            // Up from the first level button reaches Back, whose X returns to the main menu.
            // Reopening level select hovers the tutorial button again, with Back's scale reset to
            // 1.
            RunTo(10);
            Assert.Equal(UIState.Hovered, UI("leveltutorialButton"));
            Assert.Equal(new Vector2D(1, 1), Entity("levelSelectBack").Get<TransformData>().scale);
        }

        [Fact]
        public void OptionsSlidersMoveTheVolumesWithinZeroAndOne()
        {
            // Two downs reach Options. LEFT held over frames 10 to 140 drives the BGM volume to 0,
            // and RIGHT over frames 141 to 200 raises it to 0.5.
            Start("scenes/menus/MainMenu.scene", "3 hold DOWN\n5 hold DOWN\n7 hold X\n10-140 hold LEFT\n141-200 hold RIGHT\n202 hold DOWN\n204-214 hold LEFT\n216 hold DOWN\n218 hold X");
            RunTo(8);
            Assert.True(Active("BGMKnob") && Active("OptionsBackButton"));
            Assert.Equal(UIState.Hovered, UI("BGMKnob"));

            RunTo(140);
            // The knob's x is -0.9 + 1.8 × volume, so volume 0 gives -0.9 and volume 0.5 gives 0.
            Assert.Equal(0f, AudioManager.m_globalVolume_BGM);
            Assert.Equal(-0.9f, Position("BGMKnob").x, 4);
            RunTo(200);
            Assert.Equal(0.5f, AudioManager.m_globalVolume_BGM, 3);
            Assert.Equal(0f, Position("BGMKnob").x, 3);

            // A down moves to the SFX knob. The shorter LEFT hold lowers SFX below 1, and the same
            // formula places that knob.
            RunTo(214);
            Assert.True(AudioManager.m_globalVolume_SFX < 1f);
            Assert.Equal(-0.9f + 1.8f * AudioManager.m_globalVolume_SFX, Position("SFXKnob").x, 4);
            // Two more presses reach the back button, which closes the options and shows the main
            // buttons again.
            RunTo(219);
            Assert.True(Active("PlayButton"));
            Assert.False(Active("BGMKnob"));
        }

        [Fact]
        public void QuitAsksFirstNoReturnsYesExits()
        {
            // Up on Play wraps to Quit
            Start("scenes/menus/MainMenu.scene", "2 hold UP\n4 hold X\n6 hold LEFT\n8 hold X\n10 hold UP\n12 hold X\n14 hold RIGHT\n16 hold X");
            // Up from Play lands on Quit. X opens the question with Yes hovered, LEFT moves to No
            // and resets Yes's scale to 1, and X on No returns to the main menu.
            RunTo(2);
            Assert.Equal(UIState.Hovered, UI("QuitButton"));
            RunTo(5);
            Assert.True(Active("AreyouSureQn") && Active("YesButton") && Active("NoButton"));
            Assert.Equal(UIState.Hovered, UI("YesButton"));
            RunTo(6);
            Assert.Equal(UIState.Hovered, UI("NoButton"));
            Assert.Equal(new Vector2D(1, 1), Entity("YesButton").Get<TransformData>().scale);
            RunTo(9);
            Assert.True(Active("PlayButton"));
            Assert.False(Active("YesButton"));
            // The second pass answers Yes: sounds stop and the application exits on frame 16,
            // which ends the engine.
            RunTo(16);
            Assert.True(Printed("[16] Menu StopAllSFX"));
            Assert.True(Printed("[16] ExitApplication"));
            Assert.True(engine.Ended);
        }

        [Fact]
        public void HowToPlayCyclesItsStatesAndEscapeReturnsThenF3LoadsLevelThree()
        {
            Start("scenes/menus/MainMenu.scene", "2 hold DOWN\n4 hold X\n6 hold UP\n8 hold UP\n10 hold ESCAPE\n12 hold F3");
            // Down and X open How to Play. The screen's UI state goes Default, then Clicked with
            // Back hovered after the first UP, then Hovered after the second.
            RunTo(5);
            Assert.True(Active("HowToPlayScreen") && Active("BackButton"));
            Assert.Equal(UIState.Default, UI("HowToPlayScreen"));
            RunTo(6);
            Assert.Equal(UIState.Clicked, UI("HowToPlayScreen"));
            Assert.Equal(UIState.Hovered, UI("BackButton"));
            RunTo(8);
            Assert.Equal(UIState.Hovered, UI("HowToPlayScreen"));
            // Escape closes the screen back to the main buttons, and F3 on the main menu loads
            // Level3.scn directly.
            RunTo(11);
            Assert.False(Active("HowToPlayScreen"));
            Assert.True(Active("PlayButton"));
            RunTo(12);
            Assert.True(Printed("[12] ChangeScene \"Level3.scn\""));
        }
    }

    public class UIManagerTests : EngineTest
    {
        [Fact]
        public void ControlsPopUpOpensAndClosesThenQuitYesExits()
        {
            // S moves the highlight from play to controls. ENTER opens the controls pop-up, and
            // ENTER again on its back highlight closes it.
            Start("scenes/menus/UIManager.scene", "3 hold S\n5 hold ENTER\n7 hold ENTER\n9 hold W\n11 hold W\n13 hold ENTER\n15 hold A\n17 hold ENTER\n19 hold W\n21 hold ENTER\n23 hold ENTER");
            RunTo(1);
            Assert.True(Printed("Menu PlaySFX \"UI_BG\""));
            Assert.True(Active("playButtonHighlight"));
            RunTo(3);
            Assert.True(Active("controlButtonHighlight"));
            Assert.False(Active("playButtonHighlight"));
            RunTo(5);
            // The hover sound is logged on frame 4, the frame after the S press.
            Assert.True(Printed("[4] Menu PlaySFX \"Button_Hover\""));
            Assert.True(Active("popUpMenu") && Active("wButton") && Active("shftButton") && Active("backButtonHighlight"));
            RunTo(7);
            Assert.False(Active("popUpMenu") || Active("wButton"));

            RunTo(11); // W from play wraps to quit
            Assert.True(Active("quitButtonHighlight"));
            // ENTER on quit opens the question with Yes highlighted. A moves to No, and ENTER on
            // No closes the question.
            RunTo(14);
            Assert.True(Active("quitMenu") && Active("yesButtonHighlight"));
            RunTo(15);
            Assert.True(Active("noButtonHighlight"));
            Assert.False(Active("yesButtonHighlight"));
            RunTo(17);
            Assert.False(Active("quitMenu"));
            RunTo(23);
            Assert.True(Printed("[23] ExitApplication"));
        }

        [Fact]
        public void NoOnTheQuitQuestionLeavesTheControlsPopUpOutOfIt()
        {
            // quit, No; then the controls pop-up, right and enter close it
            Start("scenes/menus/UIManager.scene", "2 hold W\n4 hold ENTER\n6 hold A\n8 hold ENTER\n10 hold S\n12 hold ENTER\n14 hold D\n16 hold ENTER");
            RunTo(15);
            Assert.True(Active("popUpMenu"));
            Assert.False(Active("quitMenu"));
            // Counting every log line that mentions Menu_Fade checks that exactly two fades ran
            // over the whole run.
            Assert.Equal(2, engine.Lines.FindAll(line => line.Contains("Menu_Fade")).Count); // the quit question's, the pop-up's
            // D and ENTER on frame 16 close the pop-up without exiting.
            RunTo(16);
            Assert.False(Printed("ExitApplication") || Active("popUpMenu"));
        }

        [Fact]
        public void EnterOnPlayStartsTheGame()
        {
            Start("scenes/menus/UIManager.scene", "2 hold ENTER");
            // ENTER with play highlighted from the start changes scene on frame 2.
            RunTo(2);
            Assert.True(Printed("[2] ChangeScene \"Final_Game_Scene.scn\""));
        }
    }

    public class PauseMenuTests : EngineTest
    {
        [Fact]
        public void EscapePausesWithoutControlsAndResumeGivesThemBack()
        {
            // RIGHT is held on frame 3 while paused, and input reads NULL then. Once X on Play
            // resumes the game at frame 5, the RIGHT on frame 6 reads as moveRight.
            Start("scenes/menus/PauseMenu.scene", "2 hold ESCAPE\n3 hold RIGHT\n5 hold X\n6 hold RIGHT");
            var input = Entity("InputManager").Script<CSharpScripts.Scripts.InputManager>();
            RunTo(3);
            Assert.True(SceneManager.isPaused);
            Assert.Equal(CSharpScripts.Scripts.InputManager.Actions.NULL, input.GetCurrentInput());
            Assert.True(Active("Background") && Active("restartButton") && Active("QuitButton"));
            Assert.Equal(UIState.Hovered, UI("PlayButton"));
            RunTo(6);
            Assert.False(SceneManager.isPaused);
            Assert.False(Active("Background"));
            Assert.Equal(CSharpScripts.Scripts.InputManager.Actions.moveRight, input.GetCurrentInput());
        }

        [Fact]
        public void RestartAndQuitAskFirst()
        {
            // Down moves from Play to Restart and resets Play's scale. X asks first with Yes
            // hovered, and X on Yes reloads Level1, with the new scene logged on the same frame.
            Start("scenes/menus/PauseMenu.scene", "2 hold ESCAPE\n4 hold DOWN\n6 hold X\n8 hold X");
            RunTo(5);
            Assert.Equal(new Vector2D(1, 1), Entity("PlayButton").Get<TransformData>().scale);
            RunTo(7);
            Assert.True(Active("AreYouSure") && Active("YesButton"));
            Assert.Equal(UIState.Hovered, UI("YesButton"));
            RunTo(8);
            Assert.True(Printed("[8] ChangeScene \"Level1.scn\""));
            Assert.True(Printed("[8] scene Level1.scn"));

            // Quit: No goes back to the pause menu, Yes to the main menu
            Start("scenes/menus/PauseMenu.scene", "2 hold ESCAPE\n4 hold UP\n6 hold X\n8 hold LEFT\n10 hold X\n12 hold UP\n14 hold X\n16 hold RIGHT\n18 hold X");
            // Up from Play wraps to Quit.
            RunTo(4);
            Assert.Equal(UIState.Hovered, UI("QuitButton"));
            RunTo(8);
            Assert.Equal(UIState.Hovered, UI("NoButton"));
            Assert.Equal(new Vector2D(1, 1), Entity("YesButton").Get<TransformData>().scale);
            RunTo(11);
            Assert.True(Active("PlayButton"));
            Assert.False(Active("AreYouSure"));
            // Quitting stops the pause menu's sounds and clears the paused flag on the same frame
            // that it loads the main menu.
            RunTo(18);
            Assert.True(Printed("[18] Pause StopAllSFX"));
            Assert.False(SceneManager.isPaused);
            Assert.True(Printed("[18] ChangeScene \"MainMenu.scn\""));

            // Restart, escape from its question; paused again, Quit goes to the main menu
            Start("scenes/menus/PauseMenu.scene", "2 hold ESCAPE\n4 hold DOWN\n6 hold X\n8 hold ESCAPE\n10 hold ESCAPE\n12 hold UP\n14 hold X\n16 hold X");
            RunTo(16);
            Assert.True(Printed("[16] ChangeScene \"MainMenu.scn\""));
        }
        [Fact]
        public void OptionsSliderThenCreditsAfterItsQuestion()
        {
            // Three downs from Play reach Options. LEFT held over frames 12 to 71 leaves BGM at
            // 0.5, and the knob formula -0.9 + 1.8 × 0.5 puts the knob at 0.
            Start("scenes/menus/PauseMenu.scene", "2 hold ESCAPE\n4 hold DOWN\n6 hold DOWN\n8 hold DOWN\n10 hold X\n12-71 hold LEFT\n74 hold DOWN\n76 hold DOWN\n78 hold X\n80 hold DOWN\n82 hold DOWN\n84 hold DOWN\n86 hold DOWN\n88 hold X\n90 hold X");
            RunTo(11);
            Assert.True(Active("BGMKnob") && Active("SFXKnob"));
            Assert.Equal(UIState.Hovered, UI("BGMKnob"));
            RunTo(72);
            Assert.Equal(0.5f, AudioManager.m_globalVolume_BGM, 3);
            Assert.Equal(-0.9f + 1.8f * AudioManager.m_globalVolume_BGM, Position("BGMKnob").x, 4);
            // Moving from the SFX knob to the back button returns the knob to Default.
            RunTo(77);
            Assert.Equal(UIState.Hovered, UI("OptionsBackButton"));
            Assert.Equal(UIState.Default, UI("SFXKnob"));
            RunTo(79);
            Assert.False(Active("BGMKnob"));
            Assert.True(Active("PlayButton"));
            // After Back, four downs hover Credits. X asks first, and the second X loads
            // Credits.scn.
            RunTo(86);
            Assert.Equal(UIState.Hovered, UI("Creditsbutton"));
            RunTo(89);
            Assert.True(Active("AreYouSure"));
            RunTo(90);
            Assert.True(Printed("[90] ChangeScene \"Credits.scn\""));
        }
    }

    public class GameScreenUIManagerTests : EngineTest
    {
        [Fact]
        public void PauseHowToPlayQuitQuestionAndResume()
        {
            // ESCAPE pauses with Resume highlighted and S moves to How to Play. ENTER opens that
            // screen and hides the pause menu, and the next ENTER closes the screen again.
            Start("scenes/menus/GameScreenUIManager.scene", "2 hold ESCAPE\n4 hold S\n6 hold ENTER\n8 hold ENTER\n10 hold ENTER\n12 hold ESCAPE\n14 hold S\n16 hold S\n18 hold S\n20 hold ENTER\n22 hold A\n24 hold ENTER\n26 hold ENTER\n28 hold D\n30 hold ENTER");
            RunTo(2);
            Assert.True(SceneManager.isPaused);
            Assert.True(Active("PauseMenu") && Active("ResumeHighlight"));
            RunTo(4);
            Assert.True(Active("HowToPlayHighlight"));
            RunTo(7);
            Assert.True(Active("HowToPlayScreen") && Active("BackHighlight"));
            Assert.False(Active("PauseMenu"));
            RunTo(9);
            Assert.False(Active("HowToPlayScreen"));
            RunTo(11); // Resume + Enter
            Assert.False(SceneManager.isPaused);
            Assert.False(Active("PauseMenu"));

            // After pausing again, three S presses reach Quit. ENTER asks with Yes highlighted, A
            // moves to No, and ENTER on No closes the question before the later Yes exits on frame
            // 30.
            RunTo(18);
            Assert.True(Active("QuitHighlight"));
            RunTo(21);
            Assert.True(Active("Quitqn") && Active("YesHighlight"));
            RunTo(22);
            Assert.True(Active("NoHighlight"));
            RunTo(25);
            Assert.False(Active("Quitqn"));
            RunTo(30);
            Assert.True(Printed("[30] ExitApplication"));
        }

        [Fact]
        public void EscapeFromTheQuitQuestionClosesItAndPausingAgainShowsThePauseMenu()
        {
            Start("scenes/menus/GameScreenUIManager.scene", "2 hold ESCAPE\n4 hold S\n6 hold S\n8 hold S\n10 hold ENTER\n12 hold ESCAPE\n14 hold ESCAPE");
            // ESCAPE with the quit question open unpauses and hides the question and its answers.
            // The next ESCAPE pauses again with the Quit highlight still shown.
            RunTo(11);
            Assert.True(Active("Quitqn") && Active("YesHighlight"));
            RunTo(12);
            Assert.False(SceneManager.isPaused);
            Assert.False(Active("Quitqn") || Active("YesHighlight") || Active("No"));
            RunTo(14);
            Assert.True(Active("PauseMenu") && Active("QuitHighlight"));
            Assert.False(Active("Quitqn"));
        }
    }

    public class GameOverMenuTests : EngineTest
    {
        [Fact]
        public void RetryReturnsToThePreviousSceneAndQuitGoesToTheMenu()
        {
            Start("scenes/menus/GameOver.scene", "3 hold X");
            // prevSceneName is set after Start but before the first frame runs, so the menu sees
            // it. Retry starts hovered, enlarged and level with the arrow.
            SceneManager.prevSceneName = "Level1.scn";
            RunTo(1);
            Assert.Equal(UIState.Hovered, UI("Retry"));
            Assert.Equal(Position("Retry").y, Position("Arrow").y);
            Assert.NotEqual(1f, Entity("Retry").Get<TransformData>().scale.x);
            // Retry loads the stored scene and clears the stored name to an empty string.
            RunTo(3);
            Assert.True(Printed("[3] ChangeScene \"Level1.scn\""));
            Assert.Equal("", SceneManager.prevSceneName);

            Start("scenes/menus/GameOver.scene", "2 hold DOWN\n4 hold X");
            // Down plays the move sound on the same frame and moves both the hover and the arrow
            // to Quit To Main Menu. It also restores Retry's scale to 1.
            RunTo(2);
            Assert.True(Printed("[2] GameOverMenu PlaySFX \"ButtonMove\""));
            Assert.Equal(UIState.Hovered, UI("QuitToMainMenu"));
            Assert.Equal(new Vector2D(1, 1), Entity("Retry").Get<TransformData>().scale);
            Assert.Equal(Position("QuitToMainMenu").y, Position("Arrow").y);
            RunTo(4);
            Assert.True(Printed("[4] ChangeScene \"MainMenu.scn\""));
        }
    }

    public class CreditsManagerTests : EngineTest
    {
        [Fact]
        public void CreditsRiseThenThanksGrowsThenEnterGoesToTheMenu()
        {
            Start("scenes/menus/Credits.scene", "300 hold ENTER\n400 hold SPACE");
            // By frame 60 the music is playing and the credits text has risen to y 8.25. By frame
            // 190, Thanks is growing toward scale 3.2.
            RunTo(60);
            Assert.True(Printed("CreditsManager PlaySFX \"BGM\""));
            Assert.Equal(8.25f, Position("CreditsText").y, 3);
            RunTo(190);
            Vector2D thanks = Entity("Thanks").Get<TransformData>().scale;
            Assert.True(thanks.x > 0 && thanks.x < 3.2f);
            RunTo(300); // Enter before Thanks is full only speeds it up
            Assert.False(Printed("ChangeScene"));
            // Thanks reaches scale 3.2 before frame 400. The SPACE held on frame 400 stops the
            // sounds and loads the main menu.
            RunTo(399);
            Assert.True(Entity("Thanks").Get<TransformData>().scale.x >= 3.2f);
            RunTo(400);
            Assert.True(Printed("[400] CreditsManager StopAllSFX"));
            Assert.True(Printed("[400] ChangeScene \"MainMenu.scn\""));
        }
    }
}
