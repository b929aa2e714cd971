// Stand-in for the game's native bridge (the Android/iOS plug-in): it answers the package name of this build, and
// IsDebug/IsEditor from the flags the host (stubs/Player) was started with. Exit quits the app.
namespace com.bribevex.nativecode
{
    public static class NativeCodeGlobalInterface
    {
        public const string PackageName = "cn.word.idiom";

        /// <summary>Set by the host from its --debug flag.</summary>
        public static bool DebugFlag;

        /// <summary>Set by the host from its --editor flag.</summary>
        public static bool EditorFlag;

        public static string GetPackageName()
        {
            return PackageName;
        }

        public static bool IsDebug()
        {
            return DebugFlag;
        }

        public static bool IsEditor()
        {
            return EditorFlag;
        }

        public static void Exit()
        {
            UnityEngine.Application.Quit();
        }
    }
}
