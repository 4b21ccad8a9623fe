/*
 * Keeps a laser entity pinned 0.2 to the right of and 3 above this machine every frame.
 * ToggleEmitBeam shows or hides that laser's sprite. LaserMachine calls it every frame and
 * LaserReceiver turns it off.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class TitanMachine : MonoBehaviour
    {
        public Entity m_LaserEntity;

        private bool m_BeginEmitUpwardsBeam;

        public override void Init()
        {
        }

        public override void Update()
        {
            m_LaserEntity.GetComponent<Transform>().translate = new Vector2D(GetComponent<Transform>().translate.x + 0.2f,
                GetComponent<Transform>().translate.y + 3f);
        }

        public void ToggleEmitBeam(bool toggle)
        {
            // The stored flag only mirrors the last toggle value.
            m_BeginEmitUpwardsBeam = toggle;

            if (m_BeginEmitUpwardsBeam)
                m_LaserEntity.GetComponent<SpriteComponent>().SetActive(true);
            else
                m_LaserEntity.GetComponent<SpriteComponent>().SetActive(false);
        }
    }
}
