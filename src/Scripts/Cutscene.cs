/*
 * Base class for scripted cutscenes. It holds play and end flags for subclasses, and its Init,
 * Update and PlayCutscene do nothing until overridden.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.ManagedCodes.Components;


namespace CSharpScripts.Scripts
{
    class Cutscene : MonoBehaviour
    {
        //Cutscene plays
        protected bool m_PlayCutscene;

        //Cutscene ends
        protected bool m_EndCutscene;

        public override void Init()
        {

        }

        public override void Update()
        {

        }

        public virtual void PlayCutscene()
        { }
    }
}
