/*
 * Places a trigger box at a fixed offset from a followed entity and reports whether it overlaps
 * either of two targets. Position and the triggerred flag are recomputed on every Update, so
 * Sensed returns the result of the last Update. following must be assigned before Init.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class Sensor : MonoBehaviour
    {
        //things to be inserted in editor
        public Vector2D offset;
        public Entity following;
        public Entity target1;
        public Entity target2;
        public bool triggerred = false;

        //things to be used in script
        private Transform transform = null;
        private Transform followingTransform = null;
        private PlayerBehaviour followingPlayerBehaviour = null;

        // Start is called before the first frame update
        public override void Init()
        {
            transform = GetComponent<Transform>();
            followingTransform = following.GetComponent<Transform>();
            followingPlayerBehaviour = following.GetScript<PlayerBehaviour>();
        }

        // Update is called once per frame
        public override void Update()
        {
            // The offset is applied to the followed entity's current position each frame, so the
            // sensor moves with it.
            transform.translate = followingTransform.translate + offset;

            if(Input.IsKeyTriggered(Keycode.PE_KEY_UP))
            {
                // isTrigger is true only on the frame the up key is triggered and false on every
                // other frame.
                GetComponent<BoxCollider>().isTrigger = true;   
            }
            else
            {
                GetComponent<BoxCollider>().isTrigger = false;
            }

            // Either target overlapping is enough.
            if (OnTriggerStay(target1) || OnTriggerStay(target2))
            {
                triggerred = true;
            }
            else
            {
                triggerred = false;
            }
        }

        public bool Sensed()
        {
            return triggerred;
        }
    }

}
