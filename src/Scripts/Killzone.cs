/*
 * Reports whether a chosen entity has touched this zone while it is active. ActivateKillZone sets
 * the target, and Update latches m_targetHit on enter or stay. The flag stays true until
 * DeactivateKillZone, after which the next Update clears it. GetTargetHit reads the latched value.
 */
namespace CSharpScripts.Scripts
{
    using CSharpScripts.ManagedCodes;
    using CSharpScripts.ManagedCodes.Components;

    class Killzone : MonoBehaviour
    {
        private BoxCollider m_BCollider = null;
        private bool m_targetHit = false;
        private bool m_activated = false;
        private Entity m_killTarget = null;

        public override void Init()
        {
            m_BCollider = this.GetComponent<BoxCollider>();
        }

        public override void Update()
        {
            if (m_activated)
            {
                if ( this.OnTriggerEnter(m_killTarget) || this.OnTriggerStay(m_killTarget))
                {
                    m_targetHit = true;
                }
            }
            else
            {
                m_targetHit = false;
            }
        }

        public void MoveKillZonetoPos(Vector2D newPos)
        {
            // Sets the position outright rather than moving the zone by an offset.
            this.GetComponent<Transform>().translate = newPos;
        }

        public void ActivateKillZone(Entity TargetToBeKilled)
        {
            m_activated = true;
            m_killTarget = TargetToBeKilled;
        }

        public void DeactivateKillZone()
        {
            m_activated = false;
            m_killTarget = null;
        }

        public bool GetTargetHit()
        {
            return m_targetHit;
        }
    }
}
