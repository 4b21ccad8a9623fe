/*
 * Checks how scenes hand over to one another: the win trigger, the tutorial cutscene, the level
 * transition, the deathzone with its retry, and the input manager's restart and level keys. Each
 * test loads a scene, feeds held keys by frame and steps the engine. It then reads the printed
 * lines, with their bracketed frame numbers, and engine.Scene.Name to see which scene is running.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using CSharpScripts.Scripts;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    public class SceneFlowTests : EngineTest
    {
        [Fact]
        public void WinTriggerInLevelOneHealsAndLoadsItsPortalTransition()
        {
            Start("scenes/flow/Level1.scene");
            EntityData vignetteOne = Entity("VignetteHitCountOne"), vignetteTwo = Entity("VignetteHitCountTwo");
            // Frame 0 lines are printed while the scene loads, before any Step.
            Assert.True(Printed("[0] WinTrigger StopAllSFX") && Printed("[0] WinTrigger PlaySFX \"BGM\""));
            Assert.True(vignetteOne.Active && vignetteTwo.Active);
            RunTo(45);
            Assert.False(vignetteOne.Active || vignetteTwo.Active);
            // FindIndex returns a position in the list of lines, not a frame number, so frame - 1
            // is the line printed just before the scene change.
            int frame = engine.Lines.FindIndex(line => line.EndsWith("ChangeScene \"LevelOne_Portal_Transition.scn\""));
            Assert.EndsWith("WinTrigger StopAllSFX", engine.Lines[frame - 1]);
            // After ChangeScene the engine has loaded the named scene, so the running scene's name
            // is that file name.
            Assert.Equal("LevelOne_Portal_Transition.scn", engine.Scene.Name);
        }

        [Fact]
        public void WinTriggerInTheTutorialPlaysTheCutsceneToThePortal()
        {
            // X is held without a break from 705 to 1030, released, then pressed again at 1040.
            Start("scenes/flow/TutorialLevel.scene", "3 hold RIGHT\n705-1030 hold X\n1040 hold X");
            AnimationComponentData vignette = Entity("Vignette").Get<AnimationComponentData>();
            RunTo(3);
            Assert.True(Printed("[2] Cutscene PlaySFX \"Tutorial_Cutscene_BGM\""));
            // During the cutscene the player's input is NULL, even with RIGHT held at frame 3.
            Assert.Equal(InputManager.Actions.NULL, Entity("InputManager").Script<InputManager>().GetCurrentInput());
            Assert.True(Active("Vignette") && vignette.is_playing);
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            Assert.Equal(30f, camera.position.x);
            Assert.False(camera.zoomedIn);
            RunTo(6);
            Assert.True(Active("Background"));
            RunTo(60);
            Assert.False(vignette.is_playing);
            Assert.True(Active("TopBar") && Position("TopBar").y < 5f && Position("BottomBar").y > -5f);

            RunTo(200);
            Assert.True(Active("MainBody") && Active("Tentacle") && Active("CutscenePlayer"));
            Assert.True(Entity("MainBody").Get<AnimationComponentData>().is_playing);
            RunTo(400);
            // Precision 1 allows MainBody to be within a rounding step of y 35.
            Assert.Equal(35f, Position("MainBody").y, 1);
            Assert.True(Active("Text0"));
            Assert.False(Active("ContinueIndicator"));
            RunTo(700);
            Assert.True(Position("RevealStrip").x >= 60f && Active("ContinueIndicator"));

            RunTo(706);
            Assert.True(Active("Text1") && Active("Vignette2"));
            Assert.False(Active("Text0"));
            RunTo(720);
            Assert.False(Active("MainBody"));
            Assert.True(Active("Background2") && Entity("Background2").Get<AnimationComponentData>().is_playing);
            Assert.False(Entity("Vignette2").Get<AnimationComponentData>().is_playing);
            RunTo(1040);
            // FrameOf reads the number between the first '[' and ']' of the first ChangeScene
            // line. A result of 1040 means the hold ending at 1030 never advanced the last prompt.
            Assert.Equal(1040, FrameOf("ChangeScene")); // X held on: the last prompt waits for a fresh press
        }

        [Fact]
        public void LevelTransitionRevealsEachTextThenLoadsTheNextLevel()
        {
            // X is pressed at 440 to pass the first text and at 720 to start the level.
            Start("scenes/flow/Transition.scene", "440 hold X\n720 hold X");
            RunTo(1);
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            Assert.Equal(0.675f, camera.zoom);
            Assert.Equal(2f, camera.position.y);
            RunTo(30);
            float alpha = Entity("BlackOverlay").Get<SpriteComponentData>().a;
            Assert.True(alpha > 0 && alpha < 1);
            Assert.False(Printed("Portal_BGM"));
            RunTo(90);
            Assert.True(Printed("Transition PlaySFX \"Portal_BGM\""));
            Assert.True(Active("TopBar") && Position("TopBar").y < 5f);

            RunTo(180);
            AnimationComponentData portal = Entity("Portal").Get<AnimationComponentData>();
            Assert.Equal(portal.max_frame - 1, portal.current_frame);
            Assert.True(Entity("HubAfter").Get<SpriteComponentData>().a > 1);
            // Exactly one Portal_BGM line across 180 frames shows the music starts a single time.
            Assert.Single(engine.Lines.FindAll(line => line.Contains("Portal_BGM"))); // once, not every frame after the fade
            Assert.True(Active("Text0"));
            RunTo(430);
            Assert.True(Position("RevealStrip").x >= 40f && Active("ContinueIndicator"));
            Assert.False(Active("StartLevelIndicator"));
            RunTo(441);
            Assert.True(Active("Text1"));
            Assert.False(Active("Text0") || Active("ContinueIndicator"));
            // On the next text the reveal strip moves back to its start, x below 1, at a fixed y
            // of -8.23.
            Assert.Equal(-8.23f, Position("RevealStrip").y);
            Assert.True(Position("RevealStrip").x < 1f);
            RunTo(715);
            Assert.True(Active("StartLevelIndicator"));
            RunTo(720);
            Assert.True(Printed("[720] ChangeScene \"Level2.scn\""));
        }

        [Fact]
        public void DeathzoneSendsToGameOverAndRetryBringsTheLevelBack()
        {
            Start("scenes/flow/Level1.scene", "40 hold X");
            // A leftward velocity of 6 carries the player into the deathzone within 35 frames.
            Entity("Player1").Get<RigidBodyData>().velocity = new Vector2D(-6, 0);
            RunTo(35);
            Assert.Equal("GameOver.scn", engine.Scene.Name);
            // prevSceneName is a static field, so it outlives any single Engine and keeps the
            // level to retry.
            Assert.Equal("Level1.scn", SceneManager.prevSceneName);
            RunTo(40);
            Assert.Equal("Level1.scn", engine.Scene.Name);
            // Retrying clears the stored name to an empty string.
            Assert.Equal("", SceneManager.prevSceneName);
        }

        [Fact]
        public void InputManagerRestartsAndLoadsLevelsByFunctionKey()
        {
            // R at 2 restarts, F1 at 4 loads the tutorial, and F4 at 6 asks for Level3.
            Start("scenes/flow/Level1.scene", "2 hold R\n4 hold F1\n6 hold F4");
            RunTo(2);
            // A reload prints both the ChangeScene request and the new scene's line on the same
            // frame.
            Assert.True(Printed("[2] ChangeScene \"Level1.scn\"") && Printed("[2] scene Level1.scn"));
            RunTo(4);
            Assert.Equal("TutorialLevel.scn", engine.Scene.Name);
            RunTo(6);
            Assert.True(Printed("[6] ChangeScene \"Level3.scn\""));
            // After the F4 change the test expects the run to have ended, so Step returns false
            // and RunTo stops.
            Assert.True(engine.Ended);
        }
    }
}
