/*
 * Lets scripts switch an entity's UI element between default, hovered and clicked states, each
 * method being one internal call keyed by the owning entity's ID.
 */
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class UIComponent : BaseComponent
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static public void SetToDefault_Native(System.UInt32 _ID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static public void SetToHovered_Native(System.UInt32 _ID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static public void SetToClicked_Native(System.UInt32 _ID);
        
        /// <summary>
        /// There is no getter, so scripts that need the current state have to track which of these
        /// three they last called.
        /// </summary>
        public void SetToDefault()
        {
            SetToDefault_Native(entity.ID);
        }

        public void SetToHovered()
        {
            SetToHovered_Native(entity.ID);
        }

        public void SetToClicked()
        {
            SetToClicked_Native(entity.ID);
        }

        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(UIComponent));
        }
    }
}
