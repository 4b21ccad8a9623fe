/*
 * Each frame it tests whether this entity overlaps the titan machine and turns that machine's
 * upward beam on or off to match. While they overlap, the laser particle lifetime scales with the
 * horizontal gap between this entity's starting x and the machine. Otherwise the lifetime is a
 * fixed 1.125.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;
using System;

namespace CSharpScripts.Scripts
{
    class LaserMachine : MonoBehaviour
    {
        public Entity m_TitanMachine;
        public Entity m_LaserParticle;

        bool m_IsHittingMachine;
        float m_DistanceToMachine;
        /// <summary>
        /// This x is captured once in Init. Distances are measured from here, not from the current
        /// position.
        /// </summary>
        float m_OriginalX;

        private Vector2D m_TitanMachinePreviousPos;

        public override void Init()
        {
            m_OriginalX = GetComponent<Transform>().translate.x;
        }

        public override void Update()
        {
            if (OnTriggerStay(m_TitanMachine))
            {
                m_IsHittingMachine = true;
                m_TitanMachine.GetScript<TitanMachine>().ToggleEmitBeam(true);
            }
            else
            {
                m_IsHittingMachine = false;
                m_TitanMachine.GetScript<TitanMachine>().ToggleEmitBeam(false);
            }
            
            if (m_IsHittingMachine)
            {
                m_DistanceToMachine = MathF.Abs(m_OriginalX - m_TitanMachine.GetComponent<Transform>().translate.x);
                // For example, an original x of 2 and a machine at x 12 give a distance of 10 and
                // a lifetime of 0.31.
                m_LaserParticle.GetComponent<ParticleComponent>().lifeTime = m_DistanceToMachine * 0.031f;
            }
            else
            {
                m_LaserParticle.GetComponent<ParticleComponent>().lifeTime = 1.125f;
            }
        }
    }
}
