/*
 * Exposes an entity's animation state, playing flag, current frame and frame count, each read or
 * written through an InternalCall into the engine keyed by the entity's ID. Nothing is cached on
 * the managed side: every get makes a fresh native call that fills an out parameter, and every set
 * hands the new value over by ref. max_frame can only be read, and SetActive switches this
 * component alone by naming its own type.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class AnimationComponent : BaseComponent
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetAnimationState_Native(UInt32 _ID, out ANIMATION_STATE _state);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetAnimationState_Native(UInt32 _ID, ref ANIMATION_STATE _state);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetIsPlaying_Native(UInt32 _ID, out bool _isPlaying);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetIsPlaying_Native(UInt32 _ID, ref bool _isPlaying);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetCurrentFrame_Native(UInt32 _ID, out int _frame);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void SetCurrentFrame_Native(UInt32 _ID, ref int _frame);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void GetMaxFrame_Native(UInt32 _ID, out int _frame);

        public ANIMATION_STATE animation_state
        {
            get
            {
                ANIMATION_STATE _state;
                GetAnimationState_Native(entity.ID, out _state);
                return _state;
            }
            // value is the setter's own copy, so passing it by ref never writes back to the
            // caller's variable, whatever the native call does with it.
            set { SetAnimationState_Native(entity.ID, ref value); }
        }

        public bool is_playing
        {
            get
            {
                bool _isPlaying;
                GetIsPlaying_Native(entity.ID, out _isPlaying);
                return _isPlaying;
            }
            set { SetIsPlaying_Native(entity.ID, ref value); }
        }

        public int current_frame
        {
            get
            {
                int _frame;
                GetCurrentFrame_Native(entity.ID, out _frame);
                return _frame;
            }
            set { SetCurrentFrame_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Only a getter: none of the native calls declared above sets the frame count, so scripts
        /// can read it but not change it.
        /// </summary>
        public int max_frame
        {
            get
            {
                int _frame;
                GetMaxFrame_Native(entity.ID, out _frame);
                return _frame;
            }
        }

        public override void SetActive(bool _active)
        {
            // Passing typeof(AnimationComponent) lets the one shared native call tell which of the
            // entity's components to switch on or off.
            SetComponentActive_Native(entity.ID, _active, typeof(AnimationComponent));
        }
    }
}
