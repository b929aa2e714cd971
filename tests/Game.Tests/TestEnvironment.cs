using System;
using System.IO;
using System.Runtime.CompilerServices;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The engine stand-in is one process-wide world: tests run one at a time, from src/ (so Application.dataPath is
    /// src/Assets, as when the player runs), with their own persistent data folder.
    /// </summary>
    internal static class TestEnvironment
    {
        public static string SourcePath { get; private set; }

        public static string PersistentDataPath { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            // CallerFilePath yields this file's compile-time path, so the folder holding Game.sln
            // is found whatever the output folder is.
            var dir = FindRepository(SourceFile());
            SourcePath = Path.Combine(dir.FullName, "src");
            // A module initializer runs before any test code, so the working directory is set
            // before anything reads it.
            Directory.SetCurrentDirectory(SourcePath);
            // A fresh GUID folder per run keeps persisted data from earlier runs out of the tests.
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "bribevex-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PersistentDataPath);
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        private static DirectoryInfo FindRepository(string from)
        {
            var dir = new DirectoryInfo(from);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.sln")))
            {
                dir = dir.Parent;
            }
            return dir;
        }
    }
}
