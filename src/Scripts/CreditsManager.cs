/*
 * Runs the credits scene. It plays background music and scrolls the credits entity upward until
 * its y passes 8.5. It then grows the Thanks entity from zero scale to ThanksFinalSize over 3.5
 * seconds, after which Enter, Escape or Space stops all sound and loads the main menu.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class CreditsManager : MonoBehaviour
    {
        public Entity credits;
        public Entity Character;
        public Entity Background;

        public Entity Thanks;

        bool speedup = false;

        float CreditsMoveSpeed = 0.25f;

        float ThanksTimer = 0.0f;
        const float ThanksTimerEnd = 3.5f;

        Vector2D ThanksFinalSize = new Vector2D(3.2f, 1.76f);
        public override void Init()
        {
            this.GetComponent<AudioComponent>().PlaySFX("BGM");
        }

        public override void Update()
        {
            float deltaTime = (float)Time.deltaTime;
            float speed = CreditsMoveSpeed;
            if(speedup)
            {
                // Speed-up triples the speed and doubles the time step. Scrolling therefore runs
                // six times faster (0.25 * 3 * 2 = 1.5 units per second), and the Thanks growth
                // runs twice as fast.
                speed *= 3.0f;
                deltaTime = (float)Time.deltaTime * 2.0f;
            }

            if(credits.GetComponent<Transform>().translate.y <= 8.5f)
            {
                float _Y = credits.GetComponent<Transform>().translate.y + speed * deltaTime;
                credits.GetComponent<Transform>().translate = new Vector2D(credits.GetComponent<Transform>().translate.x, _Y);

            }
            else
            {
                if(ThanksTimer <= ThanksTimerEnd)
                {
                    ThanksTimer += deltaTime;
                }    
                    
                Thanks.GetComponent<Transform>().scale = PotatoMath.Lerp(new Vector2D(0.0f, 0.0f), ThanksFinalSize, ThanksTimer / ThanksTimerEnd);
            }

            //go back to mainmenu
            if (ThanksTimer >= ThanksTimerEnd)
            {
                if (Input.IsKeyPressed(Keycode.PE_KEY_ENTER) || Input.IsKeyPressed(Keycode.PE_KEY_ESCAPE) || Input.IsKeyPressed(Keycode.PE_KEY_SPACE))
                {
                    this.GetComponent<AudioComponent>().StopAllSFX();
                    SceneManager.ChangeScene("MainMenu.scn");
                }
            }

            // Checked after the exit test, so once the Thanks timer has finished the same keys
            // leave the scene. Speedup is never turned off.
            if (Input.IsKeyPressed(Keycode.PE_KEY_ENTER) || Input.IsKeyPressed(Keycode.PE_KEY_ESCAPE) || Input.IsKeyPressed(Keycode.PE_KEY_SPACE))
            {
                speedup = true;
            }
        }

    }
}
