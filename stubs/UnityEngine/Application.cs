// Stand-in for the Unity engine: Application (level loading, paths, reachability) and Screen.
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        static bool s_QuitRequested;
        /// <summary>
        /// persistentDataPath starts as a folder under the system temp directory and changes only
        /// through EngineHost.Reset, unlike Unity, which gives a per-application data folder.
        /// </summary>
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

        internal static void Reset(string path)
        {
            s_PersistentDataPath = path;
            Directory.CreateDirectory(path);
            s_LoadedLevelName = ""; s_QuitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            runInBackground = false; targetFrameRate = -1;
        }

        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        /// <summary>Settable by the host (default: reachable by LAN).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        /// <summary>Like Unity: the load happens at the end of the current frame.</summary>
        public static void LoadLevel(string name) { Engine.PendingLevel = name; }

        /// <summary>Sends OnApplicationQuit to live behaviours, once.</summary>
        public static void Quit()
        {
            if (s_QuitRequested) return;
            s_QuitRequested = true;
            // Quit only broadcasts the message and the frames go on, unlike Unity's player, which
            // exits.
            Engine.Broadcast("OnApplicationQuit", null);
        }
    }

    public enum ScreenOrientation { LandscapeLeft = 3 }

    public static class Screen
    {
        internal static void Reset()
        {
            width = 1920; height = 1080; dpi = 96f;
            orientation = ScreenOrientation.LandscapeLeft;
        }
        /// <summary>Host settable (default 1920x1080).</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }
}
