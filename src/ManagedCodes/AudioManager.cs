namespace CSharpScripts.ManagedCodes
{
    public static class AudioManager
    {
        // volumes from 0 to 1, set by the options sliders
        public static float m_globalVolume_BGM = 1.0f;
        public static float m_globalVolume_SFX = 1.0f;
    }
}
