using System.Runtime.CompilerServices;

namespace CSharpScripts.ManagedCodes
{
    public static class SceneManager
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private string GetSceneName_Native();
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void ChangeScene_Native(string _sceneName);
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        extern static private void ExitApplication_Native();

        // the game is paused: the engine steps no physics, contacts nor animations
        public static bool isPaused = false;

        // the scene left for the game over screen, so that it can be retried
        public static string prevSceneName = "";

        public static string GetSceneName()
        {
            return GetSceneName_Native();
        }

        public static void ChangeScene(string _sceneName)
        {
            ChangeScene_Native(_sceneName);
        }

        public static void ExitApplication()
        {
            ExitApplication_Native();
        }
    }
}
