// Stand-in for the Unity engine (UnityEngine): Application (paths, the loaded scene, the log event) and Screen.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        // Stand-in only: whether Debug lines are printed to the console.
        public static bool echoLog = true;
        internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        static string s_DataPath;
        // The game's Assets folder: RCAT_ASSETS_PATH, else src/Assets found above the program or the working folder.
        public static string dataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("RCAT_ASSETS_PATH");
                if (!string.IsNullOrEmpty(env)) return env.TrimEnd('/');
                if (s_DataPath == null) s_DataPath = FindAssets(AppContext.BaseDirectory) ?? FindAssets(Directory.GetCurrentDirectory()) ?? "Assets";
                return s_DataPath;
            }
        }
        static string FindAssets(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "src", "Assets");
                if (Directory.Exists(Path.Combine(p, "Resources"))) return p;
            }
            return null;
        }
        // RCAT_DATA_PATH, else ~/.rcat.
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("RCAT_DATA_PATH");
                string p = !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rcat");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        [Obsolete] public static string loadedLevelName { get { return SceneManager.s_ActiveScene; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }
}
