// Stand-in for UnityEngine's Application: paths (dataPath = <working directory>/Assets), identity, log events, URL opening, quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_Identifier = "com.bribevex.game";
        private static string s_Version = "1.0.0";

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unity fixes this path per platform. Here an environment variable can override
                // it, and each read also creates the folder.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bribevex");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                // Here the cache folder sits inside persistentDataPath, whereas Unity gives a
                // separate platform cache folder.
                string path = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static string identifier
        {
            get { return s_Identifier; }
        }

        public static string version
        {
            get { return s_Version; }
        }

        // Host set-up: the package name and version the built player would carry.
        public static void SetIdentity(string identifier, string version)
        {
            s_Identifier = identifier;
            s_Version = version;
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// These return fixed values whatever the host: isEditor and isMobilePlatform are always
        /// false and platform is always LinuxPlayer. Unity reports the real runtime instead.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        // No browser here: the URL the game asked to open goes to the log.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static bool isQuitRequested { get; private set; }

        public static void Quit()
        {
            if (isQuitRequested)
            {
                return;
            }
            isQuitRequested = true;
            Action q = quitting;
            if (q != null)
            {
                q();
            }
            EngineLoop.SendApplicationQuit();
        }

        [ThreadStatic]
        private static bool s_RaisingLog;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            // A handler that logs again is not called back for its own message.
            if (s_RaisingLog)
            {
                return;
            }
            s_RaisingLog = true;
            try
            {
                RaiseLogNow(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log handler: " + e);
            }
            finally
            {
                s_RaisingLog = false;
            }
        }

        private static void RaiseLogNow(string condition, string stackTrace, LogType type)
        {
            LogCallback threaded = logMessageReceivedThreaded;
            if (threaded != null)
            {
                threaded(condition, stackTrace, type);
            }
            if (logMessageReceived == null)
            {
                return;
            }
            if (EngineLoop.IsMainThread)
            {
                logMessageReceived(condition, stackTrace, type);
            }
            else
            {
                EngineLoop.Post(() =>
                {
                    LogCallback main = logMessageReceived;
                    if (main != null)
                    {
                        main(condition, stackTrace, type);
                    }
                });
            }
        }

        // EngineLoop.Reset: the game's log handlers and quit handlers go with the game's objects.
        internal static void ResetState()
        {
            isQuitRequested = false;
            quitting = null;
        }
    }
}
