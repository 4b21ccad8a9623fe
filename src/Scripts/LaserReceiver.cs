/*
 * When the upward beam emitter first enters this trigger, it switches that emitter's beam off and
 * opens the linked exit vent. Only entry is checked, so staying inside does nothing more.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class LaserReceiver : MonoBehaviour
    {
        public Entity UpwardsBeamEmitterEntity;
        public Entity VentEntity;

        public override void Init()
        {
        }

        public override void Update()
        {
            if (OnTriggerEnter(UpwardsBeamEmitterEntity))
            {
                UpwardsBeamEmitterEntity.GetScript<TitanMachine>().ToggleEmitBeam(false);
                VentEntity.GetScript<ExitVent>().ToggleOpenVent(true);
            }
        }
    }
}
