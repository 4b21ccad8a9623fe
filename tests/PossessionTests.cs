/*
 * Drives Level1 with scripted keys to test the player's tongue and the possession of the guard,
 * unpossessing, and mind control with LEFT_SHIFT. It also covers the numbered cheat keys, the
 * following and shaking camera, and hiding spots. Control passes between player and guard through
 * PlayerManager's m_currentlyControlledEntity, which the tests compare with entity handles. Sprite
 * red values of 1 and 0.4 show which entity is being driven. Some tests call PlayerBehaviour and
 * CameraScript methods, or set their fields directly, between frames.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using CSharpScripts.Scripts;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    // The level: the guard idles at x 1.5, the player stands at 0.
    public class PossessionTests : EngineTest
    {
        [Fact]
        public void XPossessesTheNearGuardAndControlMovesToIt()
        {
            // X on frame 5 reaches the guard 1.5 away, and RIGHT over frames 20 to 30 then steers
            // the possessed guard.
            Start("scenes/level/Level1.scene", "5 hold X\n20-30 hold RIGHT");
            EntityData player = Entity("Player1"), guard = Entity("Guard1");
            RunTo(5);
            // The tongue, possess and being-possessed sounds all fall on frame 5, with the tongue
            // logged first.
            int tongue = FrameOf("Player1 PlaySFX \"Shoot Out Tongue\""), possess = FrameOf("Player1 PlaySFX \"Possess\"");
            Assert.True(tongue == 5 && possess == 5 && FrameOf("Guard1 PlaySFX \"Getting Possessed\"") == 5);
            Assert.True(engine.Lines.FindIndex(l => l.Contains("Shoot Out Tongue")) < engine.Lines.FindIndex(l => l.Contains("\"Possess\"")));
            Assert.Equal(ANIMATION_STATE.ACTION_FIVE, player.Get<AnimationComponentData>().animation_state);
            Assert.Equal(ANIMATION_STATE.ACTION_ONE, guard.Get<AnimationComponentData>().animation_state);
            // The guard's red goes to 1 and the player's collider turns off while the camera
            // shakes.
            Assert.Equal(1f, guard.Get<SpriteComponentData>().r);
            Assert.False(player.Get<BoxColliderData>().active);
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, Entity("Camera").Script<CameraScript>().m_CameraState);

            // By frame 13 gravity is removed, logged before the assimilated line. The player hangs
            // with vertical speed 0, and control has moved to the guard.
            RunTo(13);
            Assert.True(Printed("Log: grav removved") && FrameOf("Log: grav removved") < FrameOf("Log: assimilated"));
            Assert.False(player.Get<RigidBodyData>().useGravity);
            Assert.Equal(0f, player.Get<RigidBodyData>().velocity.y);
            Assert.Equal(guard.Handle, Entity("PlayerManager").Script<PlayerManager>().m_currentlyControlledEntity);
            Assert.True(guard.Script<GuardBehaviour>().possessed);

            RunTo(30);
            // The held RIGHT moves the guard from 1.5 past x 2, playing ACTION_NINE and unflipped,
            // while the player stays at x 0.
            Assert.True(guard.Get<TransformData>().translate.x > 2f);
            Assert.Equal(ANIMATION_STATE.ACTION_NINE, guard.Get<AnimationComponentData>().animation_state);
            Assert.False(guard.Get<SpriteComponentData>().flipX);
            Assert.Equal(0f, player.Get<TransformData>().translate.x);
        }

        [Fact]
        public void XMissesAFarGuardAndNearADoorMovesThroughIt()
        {
            // LEFT over frames 1 to 100 walks the player past x -3.4, about five units from the
            // guard. The X at frame 110 then only plays the tongue: ACTION_FOUR, IDLE again by
            // frame 115, and no possession.
            Start("scenes/level/Level1.scene", "1-100 hold LEFT\n110 hold X\n130 hold X");
            EntityData player = Entity("Player1");
            AnimationComponentData anim = player.Get<AnimationComponentData>();
            RunTo(110);
            Assert.True(player.Get<TransformData>().translate.x < -3.4f);
            Assert.Equal(ANIMATION_STATE.ACTION_FOUR, anim.animation_state);
            Assert.True(Printed("Player1 PlaySFX \"Shoot Out Tongue\""));
            RunTo(115);
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);
            Assert.False(Printed("\"Possess\"") || Entity("Guard1").Script<GuardBehaviour>().possessed);

            PlayerBehaviour behaviour = player.Script<PlayerBehaviour>();
            // The door fields are set by hand. The X at frame 130 then moves the player to the
            // door position and clears nearDoor, without a second tongue.
            behaviour.nearDoor = true;
            behaviour.nextDoorPos = new Vector2D(6, 0);
            RunTo(130);
            Assert.Equal(6f, player.Get<TransformData>().translate.x);
            Assert.False(behaviour.nearDoor);
            Assert.Single(engine.Lines.FindAll(l => l.Contains("Shoot Out Tongue"))); // through the door, no tongue
        }

        [Fact]
        public void ZUnpossessesAndPutsThePlayerBackOutBesideTheGuard()
        {
            Start("scenes/level/Level1.scene", "5 hold X\n40 hold Z");
            EntityData player = Entity("Player1"), guard = Entity("Guard1");
            RunTo(40);
            // Z is logged on frame 40. The guard's being-possessed sound plays a second time, and
            // the guard plays ACTION_TEN while still marked possessed.
            Assert.True(FrameOf("Log: trying to unpossess nao") == 40);
            Assert.Equal(2, engine.Lines.FindAll(l => l.Contains("Guard1 PlaySFX \"Getting Possessed\"")).Count);
            Assert.Equal(ANIMATION_STATE.ACTION_TEN, guard.Get<AnimationComponentData>().animation_state);
            Assert.True(guard.Script<GuardBehaviour>().possessed);
            // By frame 44 the guard is released at red 0.4. The player is back at the guard's x
            // with its collider, gravity and IDLE, and control returns to it.
            RunTo(44);
            Assert.False(guard.Script<GuardBehaviour>().possessed);
            Assert.True(player.Get<BoxColliderData>().active && player.Get<RigidBodyData>().useGravity);
            Assert.Equal(ANIMATION_STATE.IDLE, player.Get<AnimationComponentData>().animation_state);
            Assert.Equal(guard.Get<TransformData>().translate.x, player.Get<TransformData>().translate.x);
            Assert.Equal(0.4f, guard.Get<SpriteComponentData>().r);
            Assert.Equal(player.Handle, Entity("PlayerManager").Script<PlayerManager>().m_currentlyControlledEntity);
            // The shake from frame 5 lasts about 90 frames, as
            // CameraShakeMovesTheCameraForItsDurationThenReturns measures, so by frame 120 the
            // camera follows the player again.
            RunTo(120); // the possession's shake is over: the camera is on the player
            Assert.Equal(player.Get<TransformData>().translate.x, Entity("Camera").Get<CameraComponentData>().position.x);
        }

        [Fact]
        public void ShiftTogglesMindControlOfTheAssimilatedGuards()
        {
            // After the possess and release, LEFT_SHIFT at frame 80 zooms out and drives the
            // guard. The guard's red is 1, the player's is 0.4, and the mind-control emote shows.
            Start("scenes/level/Level1.scene", "5 hold X\n40 hold Z\n80 hold LEFT_SHIFT\n90-100 hold RIGHT\n150 hold LEFT_SHIFT");
            EntityData player = Entity("Player1"), guard = Entity("Guard1");
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            RunTo(80);
            Assert.False(camera.zoomedIn);
            Assert.Equal(0.4f, player.Get<SpriteComponentData>().r);
            Assert.Equal(1f, guard.Get<SpriteComponentData>().r);
            Assert.True(Active("MindControlEmote"));
            RunTo(100);
            // During mind control the camera holds at (10, 5) and its zoom climbs toward 0.95
            // while the guard walks right at 5.
            Assert.Equal(10f, camera.position.x);
            Assert.Equal(5f, camera.position.y);
            Assert.True(guard.Get<TransformData>().translate.x > 2f);
            Assert.Equal(5f, guard.Get<RigidBodyData>().velocity.x, 4);
            Assert.True(camera.zoom > 0.8f);
            RunTo(110);
            // Once RIGHT is released, the guard plays ACTION_FOUR and halts.
            Assert.Equal(ANIMATION_STATE.ACTION_FOUR, guard.Get<AnimationComponentData>().animation_state);
            Assert.Equal(0f, guard.Get<RigidBodyData>().velocity.x);
            Assert.InRange(camera.zoom, 0.95f, 0.95f + 1 / 60f); // it steps past 0.95 once

            // The second LEFT_SHIFT swaps back: the camera zooms in on the player, the red values
            // swap and the emote hides. By frame 200 the zoom lies within one 1/60 step at or
            // below 0.5.
            RunTo(151);
            Assert.True(camera.zoomedIn);
            Assert.Equal(player.Get<TransformData>().translate.x, camera.position.x);
            Assert.Equal(1f, player.Get<SpriteComponentData>().r);
            Assert.Equal(0.4f, guard.Get<SpriteComponentData>().r);
            Assert.False(Active("MindControlEmote"));
            RunTo(200);
            Assert.InRange(camera.zoom, 0.5f - 1 / 60f, 0.5f);
        }

        [Fact]
        public void CheatKeysSetHealthGodModeUndyingAndPositions()
        {
            // Keys 8, 9 and 7 on frames 2, 4 and 6 show the one-hit vignette, then the two-hit
            // vignette, then neither.
            Start("scenes/level/Level1.scene", "2 hold 8\n4 hold 9\n6 hold 7\n8 hold O\n200 hold P\n400 hold 0\n402 hold 9\n600 hold 2");
            PlayerBehaviour player = Entity("Player1").Script<PlayerBehaviour>();
            RunTo(2);
            Assert.True(Active("VignetteHitCountOne"));
            Assert.False(Active("VignetteHitCountTwo"));
            RunTo(4);
            Assert.True(Active("VignetteHitCountTwo"));
            Assert.False(Active("VignetteHitCountOne"));
            RunTo(6);
            Assert.False(Active("VignetteHitCountOne") || Active("VignetteHitCountTwo"));

            RunTo(8);
            player.DamagePlayer(Vector2D.left()); // god mode: no health taken
            RunTo(200);
            Assert.False(Active("VignetteHitCountOne"));
            // After the P press at frame 200, a direct hit counts again and shows the one-hit
            // vignette.
            player.DamagePlayer(Vector2D.left());
            Assert.True(Active("VignetteHitCountOne"));

            RunTo(402); // undying, health 1: the last hit withers nothing
            player.DamagePlayer(Vector2D.left());
            Assert.True(player.wither);
            // Through frame 500 the player is not dead, no GameOver is logged and ACTION_EIGHT,
            // the withering animation, has not played.
            RunTo(500);
            Assert.False(player.dead || Printed("GameOver"));
            Assert.NotEqual(ANIMATION_STATE.ACTION_EIGHT, Entity("Player1").Get<AnimationComponentData>().animation_state);

            // Key 2 at frame 600 moves the player to about (28.64, 6.39), checked to one decimal.
            RunTo(600);
            Assert.Equal(28.64f, Position("Player1").x, 1);
            Assert.Equal(6.39f, Position("Player1").y, 1);
        }
    }

    public class CameraTests : EngineTest
    {
        [Fact]
        public void CameraFollowZoomsInAndKeepsOnItsTarget()
        {
            // The camera starts zoomed in at 0.5. While the player walks, it trails between 0 and
            // the player's x, and ten frames after RIGHT is released it sits exactly on the
            // player.
            Start("scenes/level/Level1.scene", "1-30 hold RIGHT");
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            Assert.Equal(0.5f, camera.zoom);
            Assert.True(camera.zoomedIn);
            RunTo(30);
            float x = Position("Player1").x;
            Assert.True(camera.position.x > 0f && camera.position.x < x);
            RunTo(40); // standing: exactly on the player
            Assert.Equal(Position("Player1").x, camera.position.x);
            Assert.Equal(Position("Player1").y, camera.position.y, 4);
        }

        [Fact]
        public void CameraShakeMovesTheCameraForItsDurationThenReturns()
        {
            Start("scenes/level/Level1.scene");
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            CameraScript shake = Entity("Camera").Script<CameraScript>();
            // CameraShake is called after frame 1. The camera still shakes at frame 91 and is back
            // to NONE with x 0 by frame 93, a run of about 90 frames.
            RunTo(1);
            shake.CameraShake();
            RunTo(30);
            Assert.NotEqual(0f, camera.position.x);
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, shake.m_CameraState);
            RunTo(1 + 90);
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, shake.m_CameraState);
            RunTo(1 + 92);
            Assert.Equal(CameraScript.CAMERA_STATE.NONE, shake.m_CameraState);
            Assert.Equal(0f, camera.position.x);
        }
    }

    public class HidingSpotTests : EngineTest
    {
        [Fact]
        public void PlayerHidesInsideAndIsExposedOnLeaving()
        {
            // LEFT over frames 1 to 100 walks into the hiding spot, and RIGHT over frames 110 to
            // 200 walks out. Each log line starts with the player's ID joined directly to the
            // text.
            Start("scenes/level/Level1.scene", "1-100 hold LEFT\n110-200 hold RIGHT");
            PlayerBehaviour player = Entity("Player1").Script<PlayerBehaviour>();
            string id = Entity("Player1").ID.ToString();
            RunTo(100);
            Assert.True(Printed("Log: " + id + "Player is now hiding"));
            Assert.Equal(PlayerBehaviour.PlayerState.Hiding, player.currentState);
            RunTo(200);
            Assert.True(Printed("Log: " + id + "Player is now exposed"));
            Assert.Equal(PlayerBehaviour.PlayerState.Exposed, player.currentState);
        }
    }
}
