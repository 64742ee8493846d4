// Stand-in for the Unity engine: Application (level loading, paths, reachability) and Screen.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WSAPlayerX86 = 19
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;
        internal static bool s_QuitRequested;
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

        internal static void Reset(string path)
        {
            s_PersistentDataPath = path;
            Directory.CreateDirectory(path);
            s_LoadedLevelName = ""; s_LoadedLevel = -1; s_QuitRequested = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            platform = RuntimePlatform.Android;
            runInBackground = false; targetFrameRate = -1;
        }

        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static string temporaryCachePath { get { return Path.Combine(s_PersistentDataPath, "cache"); } }
        /// <summary>Settable by the host (default: reachable by LAN).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Settable by the host (default: Android, the build this project is).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                SystemLanguage l;
                return Enum.TryParse(n, out l) ? l : (CultureInfo.CurrentUICulture.Name == "" ? SystemLanguage.English : SystemLanguage.Unknown);
            }
        }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static int levelCount { get { return Engine.LevelOrder.Count; } }
        public static bool isLoadingLevel { get { return Engine.PendingLevel != null; } }

        /// <summary>Like Unity: the load happens at the end of the current frame.</summary>
        public static void LoadLevel(string name) { Engine.PendingLevel = name; }
        public static void LoadLevel(int index) { LoadLevel(Engine.LevelOrder[index]); }

        /// <summary>Sends OnApplicationQuit to live behaviours and flags EngineHost.QuitRequested.</summary>
        public static void Quit()
        {
            if (s_QuitRequested) return;
            s_QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit", null);
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = 3
    }

    public static class Screen
    {
        internal static void Reset()
        {
            width = 1920; height = 1080; dpi = 96f; fullScreen = true;
            orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = -2;
        }
        /// <summary>Host settable (default 1920x1080).</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = -2;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { SetResolution(w, h, full); }
    }
}
