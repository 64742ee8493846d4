// Stand-in for the Unity engine: legacy Animation (clip timing and events), AnimationCurve, Animator, ParticleSystem.
// Nothing moves on screen: clips hold a length and events, and play state advances with the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2 }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
    }

    /// <summary>A blank placeholder clip: a length in seconds, a wrap mode and events.</summary>
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    /// <summary>Plays its clip: the time advances with the frames, events fire, a Loop clip wraps, others stop at the end.</summary>
    public class Animation : Behaviour
    {
        bool m_Playing;
        float m_Time;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return m_Playing; } }

        public bool Play()
        {
            if (clip == null || !gameObject.activeInHierarchy) return false;
            m_Playing = true;
            Media.Add(this);
            return true;
        }
        public void Stop() { m_Playing = false; m_Time = 0f; }
        public void Rewind() { m_Time = 0f; }

        internal bool Advance(float dt)
        {
            if (m_Destroyed || !gameObject.activeInHierarchy || !enabled) return m_Playing && !m_Destroyed;
            if (!m_Playing || clip == null) return false;
            float from = m_Time, to = m_Time + dt, len = clip.length;
            FireEvents(from, Math.Min(to, len), from == 0f);
            if (to >= len && clip.wrapMode == WrapMode.Loop && len > 0f)
            {
                to = Mathf.Repeat(to, len);
                FireEvents(0f, to, true);
            }
            else if (to >= len) { Stop(); return false; }
            m_Time = to;
            return true;
        }

        /// <summary>Calls each event's method (no arguments) on the scripts of this object.</summary>
        void FireEvents(float from, float to, bool includeFrom)
        {
            foreach (AnimationEvent e in clip.m_Events.ToArray())
            {
                if (e.time > to || e.time < from || (e.time == from && !includeFrom)) continue;
                foreach (Component comp in gameObject.m_Components.ToArray())
                {
                    MonoBehaviour b = comp as MonoBehaviour;
                    if (b == null || b.m_Destroyed) continue;
                    MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName, 0);
                    if (m != null) Engine.Call(b, m, null);
                }
            }
        }

        internal override void OnCloned() { m_Playing = false; m_Time = 0f; }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> m_Keys;
        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = new List<Keyframe>(keys);
            m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }
        /// <summary>Hermite interpolation between keys with their tangents; clamped outside the keys.</summary>
        public float Evaluate(float t)
        {
            if (m_Keys.Count == 0) return 0f;
            if (t <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Count - 1];
            if (t >= last.time) return last.value;
            int i = 1;
            while (m_Keys[i].time < t) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt
                 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    /// <summary>There is no state machine to run: Play changes nothing.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    /// <summary>Keeps whether it plays and how many particles were emitted; nothing ages or moves.</summary>
    public class ParticleSystem : Component
    {
        int m_nEmitted;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public int particleCount { get { return m_nEmitted; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Playing = false; }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { m_nEmitted++; }
        internal override void OnCloned() { m_Playing = false; }
    }
}
