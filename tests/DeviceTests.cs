using System;
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using CSharpScripts.Scripts;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    public class DeviceTests : EngineTest
    {

        [Fact]
        public void DoorOpensForAGuardPushingIntoItAndClosesBehindIt()
        {
            // the guard idles 3 s at x 0, then walks to x 6 through the door at x 3
            Start("scenes/devices/Door.scene");
            BoxColliderData box = Entity("Door").Get<BoxColliderData>();
            AnimationComponentData anim = Entity("Door").Get<AnimationComponentData>();
            // RunUntil tests the predicate before each Step, so the loop stops on the frame whose
            // update printed the door sound.
            RunUntil(() => Printed("Door PlaySFX \"DoorOpenClose\""));
            Assert.Equal(ANIMATION_STATE.ACTION_ONE, anim.animation_state);
            Assert.True(anim.is_playing);
            Assert.False(box.isTrigger);
            // The range 1.9 to 2 shows the guard is held against the closed door rather than
            // partway through it.
            Assert.InRange(Position("Guard1").x, 1.9f, 2f); // stopped by the closed door
            // The collider becoming a trigger is taken as the door standing open, and that happens
            // only once the open animation reaches its last frame, max_frame - 1.
            RunUntil(() => box.isTrigger);
            Assert.Equal(anim.max_frame - 1, anim.current_frame);
            RunUntil(() => Position("Guard1").x > 4.1f);
            Assert.Equal(ANIMATION_STATE.ACTION_TWO, anim.animation_state);
            Assert.False(box.isTrigger);
            // Two sound lines over the whole walk: one when the door opens and one when it closes,
            // with none repeated while the guard stays in the doorway.
            Assert.Equal(2, engine.Lines.FindAll(l => l.Contains("DoorOpenClose")).Count);

            // A second Start replaces the engine, so box and anim above point at the old scene;
            // every lookup below goes through Entity again.
            Start("scenes/devices/Door.scene");
            RunTo(1);
            // DoorControl is called from the test between frames, outside any Update, to open the
            // door with no guard pushing on it.
            Entity("Door").Script<Door>().DoorControl(true);
            RunTo(400);
            Assert.True(Entity("Door").Get<BoxColliderData>().isTrigger);
            // After 399 frames open, the sound has still played only once.
            Assert.Single(engine.Lines.FindAll(l => l.Contains("DoorOpenClose")));
            Entity("Door").Script<Door>().DoorControl(false); // no guard in it: it closes
            RunTo(401);
            Assert.Equal(ANIMATION_STATE.ACTION_TWO, Entity("Door").Get<AnimationComponentData>().animation_state);
            RunTo(410);
            // Nine frames after the close starts, the collider is solid again.
            Assert.False(Entity("Door").Get<BoxColliderData>().isTrigger);
        }

        [Fact]
        public void ConsoleOpensTheVentForAGuardPossessedBefore()
        {
            // the guard stands in the console, its second guard outside it; the vent is at x 8, the player at 0
            Start("scenes/devices/Vent.scene", "10 hold C\n12 hold RIGHT\n300 hold RIGHT\n470 hold RIGHT");
            CameraComponentData camera = Entity("Camera").Get<CameraComponentData>();
            InputManager input = Entity("InputManager").Script<InputManager>();
            RunTo(5);
            // By frame 5 the guard in the console has shown the E prompt.
            Assert.True(Active("EButton"));
            RunTo(10);
            Assert.Equal(ANIMATION_STATE.ACTION_ONE, Entity("Console").Get<AnimationComponentData>().animation_state);
            RunTo(11); // the shake's first step: sin 0 across, cos 0 up, each plus its radius
            // The vertical offset is expected to be twice the horizontal one, to 4 decimals, on
            // the first shake frame.
            Assert.Equal(2 * Math.Abs(camera.position.x), Math.Abs(camera.position.y), 4);
            RunTo(12);
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, Entity("Camera").Script<CameraScript>().m_CameraState);
            Assert.Equal(5f, Entity("Camera").Script<CameraScript>().m_intensity);
            // RIGHT is held at frame 12, yet the current input is NULL, so the player's controls
            // are taken away during the shake.
            Assert.Equal(InputManager.Actions.NULL, input.GetCurrentInput());
            // 2 s of shake is 120 frames, ending near frame 132; frame 140 leaves room before the
            // glide starts.
            RunTo(140); // 2 s of shake, then the glide to the vent
            Assert.Equal(CameraScript.CAMERA_STATE.NONE, Entity("Camera").Script<CameraScript>().m_CameraState);
            RunUntil(() => Printed("Vent PlaySFX \"Open Vent\""));
            // Precision 0 compares whole numbers only, so the camera need only have arrived within
            // rounding of x 8.
            Assert.Equal(8f, camera.position.x, 0);
            Assert.Equal(3, Entity("Vent").Get<AnimationComponentData>().current_frame);
            Assert.False(Entity("Vent").Get<BoxColliderData>().active);
            Assert.True(Entity("Vent").Script<ExitVent>().GetIsOpened());
            RunTo(300);
            Assert.False(Active("EButton"));
            // An exact 8 at frame 300 shows the camera holding still on the vent.
            Assert.Equal(8f, camera.position.x);
            RunTo(470); // 2 s later the camera glides back to the player, and gives the controls back
            Assert.Equal(0f, camera.position.x);
            // moveRight at frame 470 comes from the RIGHT held then, and proves input is live
            // again.
            Assert.Equal(InputManager.Actions.moveRight, input.GetCurrentInput());

            Start("scenes/devices/Vent.scene", "10 hold C");
            // The field is set before the first Step, so the console sees an unpossessed guard
            // from the start, and neither the prompt nor the vent nor the shake should follow.
            Entity("Guard1").Script<GuardBehaviour>().m_HasBeenPossessedBefore = false;
            RunTo(300);
            Assert.False(Active("EButton") || Printed("Open Vent"));
            Assert.Equal(CameraScript.CAMERA_STATE.NONE, Entity("Camera").Script<CameraScript>().m_CameraState);
        }

        [Fact]
        public void ButtonMovesThePlatformWithItsLoadAndBackOnceLeft()
        {
            // the player slides across the button (x -1 to 2); the platform goes from (10, 0) to (10, 4) in 1 s
            Start("scenes/devices/Platform.scene");
            RunTo(3);
            Assert.True(Entity("Platform").Script<Platform>().activate);
            Assert.Equal(1, Entity("Button").Get<AnimationComponentData>().current_frame);
            Assert.True(Active("Spark") && Entity("Spark").Get<AnimationComponentData>().is_playing);
            // The spark plays at (10, 0), the platform's starting point.
            Assert.Equal(new Vector2D(10, 0), Position("Spark"));
            RunTo(6); // the spark stops and hides at its frame 3
            Assert.False(Active("Spark"));
            Assert.Equal(3, Entity("Spark").Get<AnimationComponentData>().current_frame);
            RunTo(100);
            Assert.Equal(new Vector2D(10, 4), Position("Platform"));
            // The crate sits 1 above the platform, 5 at the top and 1 at the bottom, so it rides
            // along.
            Assert.Equal(5f, Position("Crate").y, 3);
            // The platform deactivates only once the player has slid past the button's right edge
            // at x 2.
            RunUntil(() => !Entity("Platform").Script<Platform>().activate);
            Assert.True(Position("Player1").x > 2f);
            Assert.Equal(0, Entity("Button").Get<AnimationComponentData>().current_frame);
            // 70 frames is more than the 60 that the 1 s return takes.
            RunTo(engine.Frame + 70);
            Assert.Equal(new Vector2D(10, 0), Position("Platform"));
            Assert.Equal(1f, Position("Crate").y, 3);
            // Moving the player back onto the button presses it a second time without a new scene.
            Entity("Player1").Get<TransformData>().translate = new Vector2D(0, 0); // pressed again: the spark plays again
            RunTo(engine.Frame + 3);
            Assert.True(Active("Spark") && Entity("Spark").Get<AnimationComponentData>().is_playing);

            // a second button pressed while the platform is up keeps it up once the player is off the first
            Start("scenes/devices/Platform.scene");
            Platform platform = Entity("Platform").Script<Platform>();
            RunTo(3);
            // The Weight is placed at (20, 0), where the test expects it to hold down the second
            // button.
            Entity("Weight").Get<TransformData>().translate = new Vector2D(20, 0);
            // The loop ends either when the player has left the first button (x beyond 3) or when
            // the platform drops; the asserts below show it was the first.
            RunUntil(() => Position("Player1").x > 3f || !platform.activate);
            Assert.True(platform.activate);
            Assert.Equal(new Vector2D(10, 4), Position("Platform"));

            // a platform of 4 s, the player 6.5 s on the button: a 240th of the way a frame, up to its end and back
            Start("scenes/devices/Platform.scene");
            // Set before any frame, so the move takes 4 s, or 240 frames: 4/240 of the way, about
            // 0.0167 in y, per frame.
            Entity("Platform").Script<Platform>().m_platformCompletionTime = 4;
            // At 0.5 a second the player stays on the button long enough for the platform to reach
            // its top before coming back.
            Entity("Player1").Get<RigidBodyData>().velocity = new Vector2D(0.5f, 0);
            float y = 0, top = 0, step = 0;
            RunUntil(() =>
            {
                // The predicate runs before every Step, so step records the largest single-frame
                // change in y and top records the highest y seen.
                step = Math.Max(step, Math.Abs(Position("Platform").y - y));
                y = Position("Platform").y;
                top = Math.Max(top, y);
                // The player is on the button for about 390 frames; 240 more to come down ends by
                // about frame 630, so at 700 y is back at 0.
                return engine.Frame == 700;
            });
            Assert.Equal(4f / 240, step, 4);
            Assert.Equal(4f, top, 3);
            Assert.Equal(0f, y, 3);
        }

        [Fact]
        public void LaserFollowsTheTitanMachineAndTheReceiverOpensTheVent()
        {
            // the titan slides right at 2 a second from inside the laser machine (x -3 to 3) to the receiver at x 8
            Start("scenes/devices/Lasers.scene");
            ComponentData beam = Entity("Beam").Get<SpriteComponentData>();
            ParticleComponentData laser = Entity("LaserParticle").Get<ParticleComponentData>();
            RunTo(60);
            Assert.True(beam.active);
            // Subtracting 2/60 takes the titan back one frame at 2 a second, to the x the laser
            // read; the lifetime is that distance from x 0 times 0.031.
            Assert.Equal(Math.Abs(0 - (Position("Titan").x - 2 / 60f)) * 0.031f, laser.lifeTime, 4);
            Assert.Equal(Position("Titan").x - 2 / 60f + 0.2f, Position("Beam").x, 4); // where the titan stood at its Update
            Assert.Equal(3f, Position("Beam").y);
            RunTo(120);
            Assert.False(beam.active);
            // Once the titan leaves the machine the beam hides and the lifetime is back to a fixed
            // 1.125.
            Assert.Equal(1.125f, laser.lifeTime);
            Assert.False(Entity("Camera").Script<CameraScript>().m_CameraState == CameraScript.CAMERA_STATE.CAMERA_SHAKE);
            RunTo(215); // the titan reached the receiver: the vent opens, the camera shakes and heads for it
            Assert.False(beam.active);
            Assert.Equal(CameraScript.CAMERA_STATE.CAMERA_SHAKE, Entity("Camera").Script<CameraScript>().m_CameraState);
            RunUntil(() => Entity("Vent").Script<ExitVent>().GetIsOpened());
            Assert.True(Printed("Vent PlaySFX \"Open Vent\""));
        }

        [Fact]
        public void CleanTurretLocksOnThePlayerAndFiresEveryFiveSeconds()
        {
            // the player falls into the turret's reach and lands at (-3, -0.5)
            Start("scenes/devices/Turret.scene");
            EntityData projectile = Entity("Projectile");
            Turret turret = Entity("Turret").Script<Turret>();
            RunTo(1);
            // Lines carry their frame in brackets; both turrets pick their targets on frame 1.
            Assert.True(Printed("[1] Log: Clean turret aiming guard") && Printed("[1] Log: Infected turret aiming player"));
            Assert.False(projectile.Active);
            RunUntil(() => Printed("Log: Player enter hb"));
            // entered is the frame on which the player entered the hitbox; every later timing is
            // counted from it.
            int entered = engine.Frame;
            RunTo(entered + 5);
            // 5 frames at 0.1 each give about 0.5; the range allows for a frame either way.
            Assert.InRange(Entity("Turret").Get<TransformData>().rotation, 0.4f, 0.6f); // turnSpeed 0.1 a frame
            RunTo(entered + 60);
            // After 60 frames the turret points exactly at the player's landing spot, as seen from
            // the origin.
            Assert.Equal((float)Math.Atan2(-0.5f, -3f), Entity("Turret").Get<TransformData>().rotation, 4);
            float rotation = Entity("Turret").Get<TransformData>().rotation;
            // A muzzle offset of (1, 0) rotated by the turret's angle lands at (cos, sin).
            Assert.Equal(Math.Cos(rotation), Position("Muzzle").x, 3); // the muzzle (1, 0) turned with it
            Assert.Equal(Math.Sin(rotation), Position("Muzzle").y, 3);
            Assert.False(projectile.Active);

            RunUntil(() => projectile.Active);
            // Five seconds is 300 frames; the range 295 to 310 covers counting from the entry
            // frame.
            Assert.InRange(engine.Frame - entered, 295, 310);
            Vector2D direction = projectile.Script<TurretProjectile>().moveVector;
            // moveVector is normalised, so it is a unit direction and it points left toward the
            // player.
            Assert.Equal(1f, Vector2D.Magnitude(direction), 4);
            Assert.True(direction.x < 0);
            Assert.Equal(Position("Muzzle").x, Position("Projectile").x, 1);
            RunUntil(() => Printed("Log: target is player"));
            // After the hit on the player is logged, the projectile is expected back at the
            // muzzle.
            Assert.Equal(Position("Muzzle").x, Position("Projectile").x, 1); // back to its start

            Entity("Player1").Get<TransformData>().translate = new Vector2D(-30, 0);
            // Two frames are enough for the hitbox to report the player leaving.
            RunTo(engine.Frame + 2);
            Assert.True(Printed("Log: Player left hb"));

            // a shot along x that misses flies on when the turret fires again
            Start("scenes/devices/Turret.scene");
            // With gravity off the player stays at y 0, level with the turret, so the first shot
            // flies along x.
            Entity("Player1").Get<RigidBodyData>().useGravity = false;
            Entity("Player1").Get<TransformData>().translate = new Vector2D(3, 0);
            projectile = Entity("Projectile");
            RunUntil(() => projectile.Active);
            Entity("Player1").Get<TransformData>().translate = new Vector2D(3, 3);
            // The loop stops on the first frame whose shot aims upward at the moved player; the
            // earlier shot, having missed, is by then past x 5.
            RunUntil(() => projectile.Script<TurretProjectile>().moveVector.y > 0);
            Assert.True(Position("Projectile").x > 5f);
        }

        [Fact]
        public void SensorFollowsAndSensesOnTheFrameAfterUp()
        {
            // UP is held on frame 5 alone, which lets the test step through each frame of the
            // sensing cycle.
            Start("scenes/devices/Gadgets.scene", "5 hold UP");
            Sensor sensor = Entity("Sensor").Script<Sensor>();
            RunTo(4);
            Assert.False(Entity("Sensor").Get<BoxColliderData>().isTrigger || sensor.Sensed());
            RunTo(5);
            Assert.True(Entity("Sensor").Get<BoxColliderData>().isTrigger);
            RunTo(6);
            // Sensing shows one frame after the trigger turns on, and the trigger turns off on
            // that same frame.
            Assert.True(sensor.Sensed());
            Assert.False(Entity("Sensor").Get<BoxColliderData>().isTrigger);
            RunTo(7);
            // Sensed lasts a single frame.
            Assert.False(sensor.Sensed());
            RunTo(30);
            // The sensor sits 1 to the right of Follow and lags by one frame of its motion, 1/60
            // at 1 a second.
            Assert.Equal(Position("Follow").x + 1 - 1 / 60f, Position("Sensor").x, 4);
        }

        [Fact]
        public void PulseEffectSwingsScaleAndHeightOnlyWhilePulsing()
        {
            // Gem: scale 2, scaleDownBy 0.5 over 1 s; y 10 +- 0.25 over 0.5 s
            Start("scenes/devices/Gadgets.scene");
            RunTo(1);
            Assert.Equal(new Vector2D(2, 2), Entity("Gem").Get<TransformData>().scale);
            // After frame 1 the scale is unchanged at 2, while y is already at its upper bound, 10
            // + 0.25.
            Assert.Equal(10.25f, Position("Gem").y);
            RunTo(31);
            Assert.Equal(1.5f, Entity("Gem").Get<TransformData>().scale.x, 3);
            Assert.Equal(9.75f, Position("Gem").y, 3);
            RunTo(61);
            // 30 frames is the 0.5 s height swing: 10.25, 9.75, then 10.25. The scale falls 0.5
            // per half second, from 2 to 1.5 to 1, then climbs back to 1.5 at frame 91.
            Assert.Equal(1f, Entity("Gem").Get<TransformData>().scale.x, 3);
            Assert.Equal(10.25f, Position("Gem").y, 3);
            RunTo(91);
            Assert.Equal(1.5f, Entity("Gem").Get<TransformData>().scale.x, 3);

            // StillGem does not pulse, so its scale and height stay as loaded.
            Assert.Equal(new Vector2D(1, 1), Entity("StillGem").Get<TransformData>().scale);
            Assert.Equal(9.9f, Position("StillGem").y, 4);
        }

        [Fact]
        public void PossessedScientistWalksThenWithersAndRResetsIt()
        {
            Start("scenes/devices/Gadgets.scene", "40 hold R");
            EntityData entity = Entity("Scientist");
            ScientistBehaviour scientist = entity.Script<ScientistBehaviour>();
            AnimationComponentData anim = entity.Get<AnimationComponentData>();
            // Behaviour is called between frames from the test; before Possessed it changes
            // nothing.
            scientist.Behaviour(EntityBehaviour.MOVE_LEFT); // not possessed: nothing
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);

            scientist.Possessed();
            // Possessing sets drag to 0.1 and plays ACTION_TWO; an IDLE request does not interrupt
            // it.
            Assert.Equal(0.1f, entity.Get<RigidBodyData>().drag);
            Assert.Equal(ANIMATION_STATE.ACTION_TWO, anim.animation_state);
            scientist.Behaviour(EntityBehaviour.IDLE); // still ACTION_TWO: it stays
            Assert.Equal(ANIMATION_STATE.ACTION_TWO, anim.animation_state);
            scientist.Behaviour(EntityBehaviour.MOVE_LEFT);
            Assert.Equal(ANIMATION_STATE.WALK, anim.animation_state);
            // Moving applies a force of 5 in the walk direction.
            Assert.Equal(-5f, entity.Get<RigidBodyData>().force.x);
            scientist.Behaviour(EntityBehaviour.MOVE_RIGHT);
            Assert.Equal(5f, entity.Get<RigidBodyData>().force.x);
            RunTo(2);
            scientist.Behaviour(EntityBehaviour.IDLE);
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);
            // IDLE after a step zeroes the velocity as well as switching the animation.
            Assert.Equal(new Vector2D(0, 0), entity.Get<RigidBodyData>().velocity);
            scientist.nearDoor = true;
            scientist.nextDoorPos = new Vector2D(7, 20);
            scientist.Behaviour(EntityBehaviour.TRY_POSSESS);
            // TRY_POSSESS beside a door moves the scientist to the door's x, 7, at once.
            Assert.Equal(7f, Position("Scientist").x);

            // At 0.05 a frame, decay reaches 1 after 20 frames; possession began before frame 1,
            // so the scientist is still fine at 19 and withered by 21.
            RunTo(19); // decayRate 0.05 a frame: withered at the 20th
            Assert.False(scientist.withered);
            RunTo(21);
            Assert.True(scientist.withered && !scientist.possessed);
            Assert.Equal(ANIMATION_STATE.ACTION_EIGHT, anim.animation_state);
            RunTo(30);
            Assert.False(anim.is_playing);
            // The wither animation stops on its last frame rather than looping.
            Assert.Equal(anim.max_frame - 1, anim.current_frame);

            scientist.currentAIState = ScientistBehaviour.AIStates.INTERACT;
            // Forcing INTERACT and calling AIBehaviour directly starts ACTION_ONE without waiting
            // for the AI to choose it.
            scientist.AIBehaviour();
            Assert.Equal(ANIMATION_STATE.ACTION_ONE, anim.animation_state);
            RunTo(40);
            // The R held at frame 40 undoes the wither and returns the scientist to IDLE.
            Assert.False(scientist.withered);
            Assert.Equal(ANIMATION_STATE.IDLE, anim.animation_state);
        }
    }
}
