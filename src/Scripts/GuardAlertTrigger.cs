/*
 * The first time boxEntity enters this trigger, sends guardToAlert toward alertPoint's transform
 * through AlertGuardToPoint. alertedBefore then stays true, so later entries do nothing.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    class GuardAlertTrigger : MonoBehaviour
    {
        // Please only link entity types to these.
        public Entity boxEntity;
        public Entity guardToAlert;
        public Entity alertPoint;

        private bool alertedBefore = false;

        public override void Init()
        {

        }

        public override void Update()
        {
            if (!alertedBefore)
            {
                if (OnTriggerEnter(boxEntity))
                {
                    guardToAlert.GetScript<GuardBehaviour>().AlertGuardToPoint(alertPoint.GetComponent<Transform>());

                    alertedBefore = true;
                }
            }
        }
    }
}
