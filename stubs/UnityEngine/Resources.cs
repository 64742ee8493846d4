// Stand-in for the Unity engine: Resources (assets loaded by path) and TextAsset. The Resources folder is the "src"
// folder the build copies beside the program (its *.txt files).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Like Unity: the path is relative to the Resources folder, without extension; a ".txt" file there
        /// loads as a TextAsset, a missing one gives null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "src", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    /// <summary>A text file loaded through Resources.</summary>
    public class TextAsset : Object
    {
        readonly string m_Text;
        internal TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }
}
