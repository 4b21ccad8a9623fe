/*
 * Runs the example level with RIGHT held for 60 frames and UP for three. It checks that the player
 * walks right unflipped and jumps with its sound and ACTION_ONE, rising above 0.5. It then checks
 * that the player lands back at y 0 and logs the stop.
 */
using CSharpScripts.ManagedCodes.Components;
using CSharpScripts.Scripts;
using EngineStandIn;
using Xunit;

namespace CSharpScripts.Tests
{
    public class PlayerTests : EngineTest
    {
        [Fact]
        public void ExamplePlayerWalksRightThenJumpsAndLands()
        {
            Start("examples/Level1.scene", "1-60 hold RIGHT\n80-82 hold UP");
            TransformData player = Entity("Player1").Get<TransformData>();
            AnimationComponentData anim = Entity("Player1").Get<AnimationComponentData>();

            RunTo(30);
            // x is sampled at frame 30 so that the check at frame 60 shows the player still moving
            // right.
            float x = player.translate.x;
            RunTo(60);
            Assert.True(player.translate.x > x && x > 0);
            Assert.False(Entity("Player1").Get<SpriteComponentData>().flipX);
            Assert.Equal(ANIMATION_STATE.WALK, anim.animation_state);

            RunTo(84);
            Assert.True(Printed("Player1 PlaySFX \"Jump\""));
            Assert.Equal(ANIMATION_STATE.ACTION_ONE, anim.animation_state);
            Assert.True(player.translate.y > 0.5f);

            RunTo(150);
            Assert.True(Printed("Log: stopped jump"));
            Assert.Equal(0, player.translate.y, 3);
        }
    }
}
