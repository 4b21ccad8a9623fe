/*
 * Plays a letterbox effect. TriggerCinematicEffect shows the two bar entities and starts the
 * motion, then each Update slides the top bar down and the bottom bar up at moveSpeed units per
 * second. When the elapsed time reaches maxMoveAmount seconds, IsCinematicEffectDone reports true.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class CinematicEffect : MonoBehaviour
    {
        public Entity topBar;
        public Entity bottomBar;

        bool startCinematicEffect;
        bool isCinematicEffectDone;

        float moveSpeed = 5.0f;

        const float maxMoveAmount = 0.5f;
        float currentMoveAmount;

        public override void Init()
        {
            topBar.SetActive(false);
            bottomBar.SetActive(false);
        }

        public override void Update()
        {
            if (startCinematicEffect)
            {
                if (currentMoveAmount < maxMoveAmount)
                {
                    // Counts seconds, not distance: 0.5 s at 5 units per second moves each bar
                    // about 2.5 units.
                    currentMoveAmount += (float)Time.deltaTime;
                    topBar.GetComponent<Transform>().translate -= new Vector2D(0, (float)Time.deltaTime * moveSpeed);
                    bottomBar.GetComponent<Transform>().translate += new Vector2D(0, (float)Time.deltaTime * moveSpeed);
                }
                else
                {
                    // The done flag is not cleared in this class, so it stays true after the first
                    // run.
                    isCinematicEffectDone = true;
                    startCinematicEffect = false;
                }
            }
        }

        public void TriggerCinematicEffect()
        {
            startCinematicEffect = true;
            topBar.SetActive(true);
            bottomBar.SetActive(true);
        }

        public bool IsCinematicEffectDone()
        {
            return isCinematicEffectDone;
        }
    }
}
