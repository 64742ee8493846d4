// Stand-in for the Unity engine: audio (nothing is heard; sources keep play state and time as the frames pass).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder clip; its length (seconds) is what a source plays for.</summary>
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Time;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>Play position in seconds; with a negative pitch it runs backwards.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
        }

        public void Play()
        {
            // On an inactive object or a disabled source Play returns silently here, unlike Unity,
            // which logs a warning that a disabled audio source can't play.
            if (clip == null || !gameObject.activeInHierarchy || !enabled) return;
            m_Time = pitch < 0f ? clip.length : 0f;
            m_Playing = true;
            Media.Add(this);
        }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        internal bool Advance(float dt)
        {
            if (!m_Playing || m_Destroyed || clip == null) return false;
            if (!gameObject.activeInHierarchy || !enabled) { Stop(); return false; }
            m_Time += dt * pitch;
            if (m_Time >= clip.length || m_Time < 0f) { Stop(); return false; }
            return true;
        }
        internal override void OnCloned() { m_Playing = false; m_Time = 0f; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        internal static void Reset() { volume = 1f; }
    }

    /// <summary>Advances playing sounds and animations once per frame.</summary>
    internal static class Media
    {
        static List<AudioSource> s_Sources = new List<AudioSource>();
        static List<Animation> s_Animations = new List<Animation>();
        internal static void Reset() { s_Sources = new List<AudioSource>(); s_Animations = new List<Animation>(); }
        internal static void Add(AudioSource s) { if (!s_Sources.Contains(s)) s_Sources.Add(s); }
        internal static void Add(Animation a) { if (!s_Animations.Contains(a)) s_Animations.Add(a); }
        internal static void Advance()
        {
            foreach (AudioSource s in s_Sources.ToArray())
                if (!s.Advance(Time.unscaledDeltaTime)) s_Sources.Remove(s);
            foreach (Animation a in s_Animations.ToArray())
                if (!a.Advance(Time.deltaTime)) s_Animations.Remove(a);
        }
    }
}
