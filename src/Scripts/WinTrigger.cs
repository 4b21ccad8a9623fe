/*
 * Ends a level when the player enters this trigger. Init stops all sound effects and starts the
 * "BGM" clip. On entry, the player is fully healed, sounds stop, and the current scene name picks
 * the next step: the tutorial plays its cutscene, and Level1 to Level3 change to their portal
 * transition scenes. Any other scene gets only the heal and the stopped sound.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    internal class WinTrigger : MonoBehaviour
    {
        // Please only link entity types to these.
        public Entity player;
        public Entity cutscene;

        public override void Init()
        {
            this.GetComponent<AudioComponent>().StopAllSFX();
            PlayRandomBGM();
        }

        public override void Update()
        {
            if (OnTriggerEnter(player))
            {
                player.GetScript<PlayerBehaviour>().FullHeal();
                this.GetComponent<AudioComponent>().StopAllSFX();

                if (SceneManager.GetSceneName() == "TutorialLevel.scn")
                {
                    cutscene.GetScript<TutorialCutscene>().PlayCutscene();
                }
                else if (SceneManager.GetSceneName() == "Level1.scn")
                {
                    SceneManager.ChangeScene("LevelOne_Portal_Transition.scn");
                } else if (SceneManager.GetSceneName() == "Level2.scn")
                {
                    SceneManager.ChangeScene("LevelTwo_Portal_Transition.scn");
                }
                else if (SceneManager.GetSceneName() == "Level3.scn")
                {
                    SceneManager.ChangeScene("LevelThree_Portal_Transition.scn");
                }
            }
        }

        public void PlayRandomBGM()
        {
            this.GetComponent<AudioComponent>().PlaySFX("BGM");
        }
    }
}
