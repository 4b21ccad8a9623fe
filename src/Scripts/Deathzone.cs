/*
 * Sends the game to the game-over scene when the player, guard1 or a linked guard2 enters this
 * trigger. The current scene name is stored in SceneManager.prevSceneName before ChangeScene.
 * endGame is never reset, so once it is set the scene change is requested on every later Update.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;

    class Deathzone : MonoBehaviour
    {
        // Please only link entity types to these.
        public Entity playerEntity;
        public Entity guard1Entity;
        public Entity guard2Entity;      // set up a third soldier incase I miss anything.

        private bool endGame = false;

        public override void Init()
        {

        }

        public override void Update()
        {
            if (OnTriggerEnter(playerEntity) || OnTriggerEnter(guard1Entity))
            {
                endGame = true;
            }

            if (guard2Entity != null)
            {
                if (OnTriggerEnter(guard2Entity))
                {
                    endGame = true;
                }

            }

            if (endGame)
            {
                SceneManager.prevSceneName = SceneManager.GetSceneName();
                SceneManager.ChangeScene("GameOver.scn");
            }
        }
    }
}
