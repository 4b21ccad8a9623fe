/*
 * Makes an entity pulse in size and bob along an axis while startPulsing is true, with a separate
 * timer for each motion. Init reads the transform once to fix the large and small sizes and the
 * two end positions. Each Update lerps scale and position between those fixed values and flips
 * direction when a timer runs out. While startPulsing is false, every frame holds the entity at
 * the small size and the start position and rewinds both timers.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class PulseEffect : MonoBehaviour
    {   
        private Transform entityTransform;

        public float PULSE_DURATION = 1f;
        private double pulseDuration;
        public float LEVITATION_DURATION = 1f;
        private double levitationDuration;

        /// <summary>
        /// Fraction of the initial scale used for the small size. For example, a scale of (2, 4)
        /// with 0.5 gives (1, 2).
        /// </summary>
        public float scaleDownBy = 0.5f;
        private Vector2D toPulseSize;
        private Vector2D fromPulseSize;
        private Vector2D smallPulseSize;
        private Vector2D largePulseSize;

        private bool isPulsingDown;

        private Vector2D toMoveDist; //Pos to go to
        private Vector2D fromMoveDist;
        /// <summary>
        /// Applied on both sides of the initial position, so the travel is twice this. With an
        /// initial y of 3, y moves between 2.9 and 3.1.
        /// </summary>
        public Vector2D displacement = new Vector2D(0, 0.1f); 

        private Vector2D startPos;
        private Vector2D endPos;

        private bool isLevitatingDown;

        public bool startPulsing;

        /// <summary>
        /// Sizes and positions are captured here, so later changes to scaleDownBy or displacement
        /// have no effect. Changes to the duration fields do, since Update reads them directly.
        /// </summary>
        public override void Init()
        {
            // Starting each timer at its full length makes the first pulsing Update flip at once.
            // isPulsingDown becomes true, so the scale first runs from large to small.
            pulseDuration = PULSE_DURATION;
            levitationDuration = LEVITATION_DURATION;
            entityTransform = GetComponent<Transform>();
            largePulseSize = toPulseSize = new Vector2D(entityTransform.scale.x, entityTransform.scale.y);
            smallPulseSize = fromPulseSize = new Vector2D(entityTransform.scale.x * scaleDownBy, entityTransform.scale.y * scaleDownBy);
            endPos = toMoveDist = new Vector2D(entityTransform.translate.x + displacement.x, entityTransform.translate.y + displacement.y);
            startPos = fromMoveDist = new Vector2D(entityTransform.translate.x - displacement.x, entityTransform.translate.y - displacement.y);
            isPulsingDown = false;
            isLevitatingDown = false;
        }

        public override void Update()
        {
            // After this reset, each timer is 0 and each flag is false. Pulsing therefore resumes
            // by growing from the small size and moving from startPos toward endPos.
            if (!startPulsing)
            {
                pulseDuration = 0;
                fromPulseSize = entityTransform.scale = smallPulseSize;
                toPulseSize = largePulseSize;
                isPulsingDown = false;

                levitationDuration = 0;
                fromMoveDist = entityTransform.translate = startPos;
                toMoveDist = endPos;
                isLevitatingDown = false;
                return;
            }

            // The timer restarts at 0 rather than keeping any overshoot, so leftover time past the
            // duration is dropped.
            if (pulseDuration >= PULSE_DURATION) 
            {
                pulseDuration = 0;
                isPulsingDown = !isPulsingDown;
                toPulseSize = isPulsingDown ? smallPulseSize : largePulseSize;
                fromPulseSize = isPulsingDown ? largePulseSize : smallPulseSize;
            }

            // The fraction runs from 0 toward 1. With a duration of 1 and 0.25 elapsed, the scale
            // is a quarter of the way from fromPulseSize to toPulseSize.
            entityTransform.scale = PotatoMath.Lerp(fromPulseSize, toPulseSize, (float)(pulseDuration / PULSE_DURATION));

            if (levitationDuration >= LEVITATION_DURATION) 
            {
                levitationDuration = 0;
                isLevitatingDown = !isLevitatingDown;
                // Moving down means going from endPos back to startPos. With the default positive
                // y displacement, startPos is the lower point.
                toMoveDist = isLevitatingDown ? startPos : endPos;
                fromMoveDist = isLevitatingDown ? endPos : startPos;
            }

            entityTransform.translate = PotatoMath.Lerp(fromMoveDist, toMoveDist, (float)(levitationDuration / LEVITATION_DURATION));

            // Timers advance after the lerps, so the frame that flips direction shows exactly the
            // from value.
            pulseDuration += (float)Time.deltaTime;
            levitationDuration += (float)Time.deltaTime;
        }

    }
}
