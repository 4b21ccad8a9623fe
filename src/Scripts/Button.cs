/*
 * Works as a pressure switch. Each frame it checks the player, guard1 and the optional guard2 for
 * overlap with this trigger. Any overlap activates the linked platform, shows this button's frame
 * 1 and starts a spark animation at the platform's position. While the platform script reports
 * activate and none of the watched entities overlap, the platform is deactivated and the button
 * and spark frames are reset. The spark is hidden once its animation reaches frame 3. player,
 * guard1, platform and spark must be assigned.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class Button : MonoBehaviour
    {
        //things to be inserted in editor
        public Entity player;
        public Entity guard1;
        public Entity guard2;
        public Entity platform;

        public Entity spark;

        public override void Init()
        {

        }

        /// <summary>
        /// Overlaps are checked first. The release branch below runs only while the platform's
        /// activate flag is set.
        /// </summary>
        public override void Update()
        {
            CheckCollision(player);
            CheckCollision(guard1);
            // guard2 is optional. A null value skips it here and in the release test.
            if (guard2 != null)
            {
                CheckCollision(guard2);
            }

            if (platform.GetScript<Platform>().activate)
            {
                if ((!OnTriggerStay(player) && !OnTriggerStay(guard1)))
                {
                    // With guard2 assigned, all three entities must be clear before the platform
                    // is released.
                    if (guard2 != null)
                    {
                        if (!OnTriggerStay(guard2))
                        {
                            platform.GetScript<Platform>().DeactivatePlatform(this);
                            GetComponent<AnimationComponent>().current_frame = 0;
                            spark.GetComponent<AnimationComponent>().is_playing = false;
                            spark.GetComponent<AnimationComponent>().current_frame = 0;
                        }
                    }
                    else
                    {
                        platform.GetScript<Platform>().DeactivatePlatform(this);
                        if (GetComponent<AnimationComponent>().current_frame == 1)
                        {
                            spark.GetComponent<AnimationComponent>().is_playing = false;
                            spark.GetComponent<AnimationComponent>().current_frame = 0;
                        }
                        GetComponent<AnimationComponent>().current_frame = 0;
                    }

                }
            }

            // This runs whether or not the button is pressed, so a started spark always hides
            // itself after frame 2.
            if(spark.GetComponent<AnimationComponent>().current_frame >= 3)
            {
                spark.GetComponent<AnimationComponent>().is_playing = false;
                spark.SetActive(false);
            }
        }

        void CheckCollision(Entity entity)
        {
            if (OnTriggerStay(entity))
            {
                spark.SetActive(true);
                // The spark is moved to the platform only when it is not already playing. Overlap
                // on later frames therefore neither moves nor restarts it.
                if(!spark.GetComponent<AnimationComponent>().is_playing)
                {
                    spark.GetComponent<AnimationComponent>().is_playing = true;
                    spark.GetComponent<Transform>().translate = new Vector2D(platform.GetComponent<Transform>().translate.x, platform.GetComponent<Transform>().translate.y);
                }
                platform.GetScript<Platform>().ActivatePlatform(this);
                GetComponent<AnimationComponent>().current_frame = 1;
            }
        }
    }

}
