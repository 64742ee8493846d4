// Stand-in for the Unity engine: attributes, Debug, Random, SystemInfo, QualitySettings, Handheld, WWW, physics parts, Gizmos.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    // ---- attributes (no effect outside the editor, except RequireComponent on AddComponent) ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public static class Debug
    {
        static bool s_Echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        internal static void Reset() { s_Echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1"; }
        static void Write(string kind, object message)
        {
            if (s_Echo) Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }
        /// <summary>Written to standard error only when the environment variable UNITY_LOG is 1.</summary>
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>Script exceptions are always written to standard error (and kept in EngineHost.Exceptions).</summary>
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        internal static void Reset() { s_Rng = new System.Random(); }
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        /// <summary>0..1 inclusive.</summary>
        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
        /// <summary>min..max inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        /// <summary>min..max-1 (max exclusive); min when max &lt;= min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
    }

    /// <summary>Plain values of the machine this runs on; no GPU is used, so the graphics device is Unity's "Null Device".</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return RuntimeInformation.OSDescription + " " + RuntimeInformation.ProcessArchitecture; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType
        {
            get
            {
                try
                {
                    foreach (string l in File.ReadAllLines("/proc/cpuinfo"))
                        if (l.StartsWith("model name")) return l.Substring(l.IndexOf(':') + 1).Trim();
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                return RuntimeInformation.ProcessArchitecture.ToString();
            }
        }
        /// <summary>Megabytes of memory available to the process.</summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class QualitySettings
    {
        internal static void Reset() { antiAliasing = 0; masterTextureLimit = 0; }
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
    }

    public static class Handheld
    {
        /// <summary>Nothing is compiled for a GPU here, so there is no shader cache to clear.</summary>
        public static void ClearShaderCache() { }
    }

    /// <summary>A download cannot happen (no network): http(s) completes after one frame with an error.
    /// A file:// URL reads the file.</summary>
    public class WWW
    {
        readonly int m_Frame;
        readonly string m_Error;
        readonly byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            m_Frame = Time.frameCount;
            if (string.IsNullOrEmpty(url)) m_Error = "Empty URL";
            else if (url.StartsWith("file://"))
            {
                try { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException) { m_Error = "Couldn't open file " + url; }
            }
            else m_Error = "Could not resolve host: no network";
        }
        public bool isDone { get { return Time.frameCount > m_Frame; } }
        public string error { get { return isDone ? m_Error : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
    }

    /// <summary>Physics parts: the scripts only add and remove them; nothing is simulated.</summary>
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Rigidbody : Component { }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
