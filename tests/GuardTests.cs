/*
 * Drives Guard1 frame by frame in the Level1 and Alert scenes and checks its behaviour. The
 * behaviours covered are patrolling between two waypoints, switching to a second patrol path,
 * answering an alert trigger, and chasing and shooting the player until the game ends. Each test
 * starts a scene, sometimes with a script of held keys, then advances with RunTo or RunUntil. It
 * then reads positions, components, the guard's AI state and the printed log.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using CSharpScripts.Scripts;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    public class GuardTests : EngineTest
    {
        /// <summary>
        /// Looks the guard's script up again on each call, so a RunUntil condition sees the state
        /// of the current frame.
        /// </summary>
        GuardBehaviour.AIStates State()
        {
            return Entity("Guard1").Script<GuardBehaviour>().currentAIState;
        }


        [Fact]
        public void PatrolIdlesAtEachWaypointThenWalksToTheOther()
        {
            // the level: P1W1 at x 1.5, P1W2 at x 8, moveSpeed 300 (5 a second)
            Start("scenes/level/Level1.scene");
            EntityData guard = Entity("Guard1");
            AnimationComponentData anim = guard.Get<AnimationComponentData>();
            RunTo(2);
            Assert.Equal(1.5f, Position("Guard1").x);
            // The alert emote sits 0.9 left of and 1.6 above the guard, so 1.5 - 0.9 = 0.6.
            Assert.Equal(0.6f, Position("AlertedEmote").x, 4);
            Assert.Equal(Position("Guard1").y + 1.6f, Position("AlertedEmote").y, 4);
            // The guard waits at the first waypoint through frame 170 and is walking by frame 200.
            RunTo(170);
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);
            Assert.Equal(1.5f, Position("Guard1").x);
            RunTo(200);
            Assert.Equal(ANIMATION_STATE.WALK, anim.animation_state);
            // Walking right toward P1W2 leaves the sprite unflipped; the return trip checked below
            // flips it.
            Assert.False(guard.Get<SpriteComponentData>().flipX);
            Assert.InRange(Position("Guard1").x, 2f, 7f);
            // The spotted emote keeps the same 0.9 offset. One frame's move at 5 a second and 60
            // frames a second is about 0.083, which fits inside the 0.1 allowed.
            Assert.InRange(Position("SpottedEmote").x + 0.9f, Position("Guard1").x - 0.1f, Position("Guard1").x); // set before this step's move
            RunTo(400);
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);
            // Precision 0 rounds both sides to whole numbers, so any stop that rounds to 8 passes.
            Assert.Equal(8f, Position("Guard1").x, 0);
            RunTo(460);
            Assert.Equal(ANIMATION_STATE.WALK, anim.animation_state);
            Assert.True(guard.Get<SpriteComponentData>().flipX);
            Assert.True(Position("Guard1").x < 7.5f);
        }

        [Fact]
        public void ReleasingPWhileWalkingChangesShiftToTheSecondPath()
        {
            // path 0: P1W1 x 1.5, P1W2 x 8; path 1: P2W1 x 12, P2W2 x 16
            Start("scenes/level/Level1.scene", "190-200 hold P");
            // P is held from frame 190 to 200 while the guard walks, and by frame 204 it has
            // switched to path index 1.
            RunTo(204);
            Assert.Equal(1, Entity("Guard1").Script<GuardBehaviour>().currentPathNO);
            RunUntil(() => State() == GuardBehaviour.AIStates.IDLE);
            // It then heads for P2W1 and idles there at x 12.
            Assert.Equal(12f, Position("Guard1").x, 0);
            // No log line containing "exception" may appear during the switch.
            Assert.False(Printed("exception"));
        }

        [Fact]
        public void AlertTriggerSendsTheGuardToTheAlertPointThenBackToItsPatrol()
        {
            // a crate slides into the trigger; the alert point is at x -5, left of the guard idling at x 0
            Start("scenes/level/Alert.scene");
            EntityData guard = Entity("Guard1");
            RunUntil(() => State() == GuardBehaviour.AIStates.ALERTED);
            int alerted = engine.Frame;
            // The crate reaches the trigger between frames 85 and 95.
            Assert.InRange(alerted, 85, 95);
            // The guard turns left toward the alert point, shows the alerted emote and stands
            // still.
            Assert.True(guard.Get<SpriteComponentData>().flipX && Active("AlertedEmote"));
            Assert.Equal(0f, guard.Get<RigidBodyData>().velocity.x);
            // It stays put with the emote up for at least 110 frames. By frame 125 it has dropped
            // the emote and walks left at -7.5, one and a half times the patrol speed of 5.
            RunTo(alerted + 110);
            Assert.True(Active("AlertedEmote"));
            Assert.Equal(0f, Position("Guard1").x);
            RunTo(alerted + 125);
            Assert.False(Active("AlertedEmote"));
            Assert.Equal(-7.5f, guard.Get<RigidBodyData>().velocity.x, 3);

            RunUntil(() => State() == GuardBehaviour.AIStates.IDLE);
            int arrived = engine.Frame;
            // It stops within one unit right of the alert point, between x -5 and -4.
            Assert.InRange(Position("Guard1").x, -5f, -4f);
            Assert.Equal(ANIMATION_STATE.IDLE, guard.Get<AnimationComponentData>().animation_state);
            // It idles there for 85 to 95 frames, then walks right, back toward its patrol, at 5.
            RunTo(arrived + 85);
            Assert.Equal(GuardBehaviour.AIStates.IDLE, State());
            RunTo(arrived + 95);
            Assert.Equal(GuardBehaviour.AIStates.WALK, State());
            Assert.Equal(5f, guard.Get<RigidBodyData>().velocity.x, 3);
        }

        [Fact]
        public void GuardChasesThePlayerAheadAndItsThirdHitEndsTheGame()
        {
            Start("scenes/level/Level1.scene");
            EntityData guard = Entity("Guard1"), player = Entity("Player1");
            // Through frame 300 the player is behind the guard, so no alert sound is logged.
            RunTo(300); // walking right, the player behind it: no chase
            Assert.False(Printed("Alerted"));

            RunUntil(() => Printed("Guard1 PlaySFX \"Alerted\""));
            int alerted = engine.Frame;
            Assert.Equal(GuardBehaviour.AIStates.CHASE, State());
            // On the frame after the alert sound, the guard shows the spotted emote, plays
            // ACTION_TWO and stands still.
            RunTo(alerted + 1);
            Assert.True(Active("SpottedEmote"));
            Assert.Equal(ANIMATION_STATE.ACTION_TWO, guard.Get<AnimationComponentData>().animation_state);
            Assert.Equal(0f, guard.Get<RigidBodyData>().velocity.x);
            RunTo(alerted + 125);
            Assert.False(Active("SpottedEmote"));
            Assert.Equal(-7.5f, guard.Get<RigidBodyData>().velocity.x, 3);

            // On the shot frame the kill zone sits 0.5 left of the guard, on the side it faces.
            // The first-hit vignette shows and the camera shakes.
            RunUntil(() => Printed("Guard1 PlaySFX \"Shooting\""));
            int shot = engine.Frame;
            Assert.Equal(GuardBehaviour.AIStates.ATTACK, State());
            Assert.Equal(Position("Guard1").x - 0.5f, Position("KillZone").x);
            Assert.True(Active("VignetteHitCountOne"));
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, Entity("Camera").Script<CameraScript>().m_CameraState);
            RunTo(shot + 1);
            Assert.True(player.Get<RigidBodyData>().velocity.x < 0); // knocked back
            // The player's alpha is 0 twelve frames after the hit and back to 1 at twenty-four.
            RunTo(shot + 13);
            Assert.Equal(0f, player.Get<SpriteComponentData>().a);
            RunTo(shot + 25);
            Assert.Equal(1f, player.Get<SpriteComponentData>().a);

            // The second hit lands only after more than 180 frames, and its vignette replaces the
            // first.
            RunUntil(() => Active("VignetteHitCountTwo"));
            Assert.True(engine.Frame > shot + 180); // 3 s of invulnerability
            Assert.False(Active("VignetteHitCountOne"));
            // The third hit sets wither, and two frames later the player plays ACTION_EIGHT.
            RunUntil(() => player.Script<PlayerBehaviour>().wither);
            RunTo(engine.Frame + 2);
            Assert.Equal(ANIMATION_STATE.ACTION_EIGHT, player.Get<AnimationComponentData>().animation_state);
            RunUntil(() => engine.Ended);
            // The game-over log and the scene change fall on the same frame. Level1.scn is kept as
            // the previous scene, which the game-over menu's Retry reloads.
            Assert.True(FrameOf("Log: GameOver") == FrameOf("ChangeScene \"GameOver.scn\""));
            Assert.Equal("Level1.scn", SceneManager.prevSceneName);
        }
    }
}
