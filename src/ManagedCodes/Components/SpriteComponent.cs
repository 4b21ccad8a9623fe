/*
 * Lets scripts read and change a sprite's name, RGBA color channels and X and Y flip, each
 * property access being one internal call keyed by the owning entity's ID. The natives carry no
 * access modifier, so they are private and only reachable through these members. Color can be
 * written channel by channel or all at once through SetColor, but reading it back takes four
 * separate calls.
 */
using System;
using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes.Components
{
    class SpriteComponent : BaseComponent
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetFlipX_Native(UInt32 _ID, out bool _flip);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetFlipX_Native(UInt32 _ID, ref bool _flip);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetFlipY_Native(UInt32 _ID, out bool _flip);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetFlipY_Native(UInt32 _ID, ref bool _flip);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetColorR_Native(UInt32 _ID, out float _r);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetColorR_Native(UInt32 _ID, ref float _r);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetColorG_Native(UInt32 _ID, out float _g);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetColorG_Native(UInt32 _ID, ref float _g);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetColorB_Native(UInt32 _ID, out float _b);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetColorB_Native(UInt32 _ID, ref float _b);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetColorA_Native(UInt32 _ID, out float _a);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetColorA_Native(UInt32 _ID, ref float _a);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetSpriteColor_Native(UInt32 _ID, ref float _r, ref float _g, ref float b, ref float a);

        /// <summary>
        /// The sprite name crosses as a managed String through out and ref, so the getter returns
        /// whatever String native code supplies and the setter passes the setter's own value
        /// parameter, not the caller's variable.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void GetSpriteName_Native(UInt32 _ID, out String _spriteName);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static void SetSpriteName_Native(UInt32 _ID, ref String _spriteName);

        public String spriteName
        {
            get
            {
                String _name;
                GetSpriteName_Native(entity.ID, out _name);
                return _name;
            }
            set { SetSpriteName_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Each channel getter and setter is an independent native call, so setting r, g, b and a
        /// one after another makes four calls where SetColor makes one.
        /// </summary>
        public float r
        {
            get
            {
                float _r;
                GetColorR_Native(entity.ID, out _r);
                return _r;
            }
            set { SetColorR_Native(entity.ID, ref value); }
        }

        public float g
        {
            get
            {
                float _g;
                GetColorG_Native(entity.ID, out _g);
                return _g;
            }
            set { SetColorG_Native(entity.ID, ref value); }
        }

        public float b
        {
            get
            {
                float _b;
                GetColorB_Native(entity.ID, out _b);
                return _b;
            }
            set { SetColorB_Native(entity.ID, ref value); }
        }

        public float a
        {
            get
            {
                float _a;
                GetColorA_Native(entity.ID, out _a);
                return _a;
            }
            set { SetColorA_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Flips are separate booleans per axis; the setter for one never writes the other.
        /// </summary>
        public bool flipX
        {
            get
            {
                bool _flip;
                GetFlipX_Native(entity.ID, out _flip);
                return _flip;
            }
            set { SetFlipX_Native(entity.ID, ref value); }
        }
        public bool flipY
        {
            get
            {
                bool _flip;
                GetFlipY_Native(entity.ID, out _flip);
                return _flip;
            }
            set { SetFlipY_Native(entity.ID, ref value); }
        }

        /// <summary>
        /// Inside this method r, g, b and a name the parameters, which hide the properties of the
        /// same names, so the four values go straight to SetSpriteColor_Native by ref in one call
        /// without touching the per-channel natives.
        /// </summary>
        public void SetColor(float r, float g, float b, float a)
        {
            SetSpriteColor_Native(entity.ID, ref r, ref g, ref b, ref a);
        }

        /// <summary>
        /// Reports typeof(SpriteComponent) to the shared native toggle.
        /// </summary>
        public override void SetActive(bool _active)
        {
            SetComponentActive_Native(entity.ID, _active, typeof(SpriteComponent));
        }
    }
}
