// Stand-in for the Unity engine: legacy Animation (clip timing and events), AnimationCurve, Animator, ParticleSystem.
// Nothing moves on screen: clips hold a length and events, and play state advances with the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public float floatParameter;
        public int intParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    /// <summary>A blank placeholder clip: a length in seconds, a wrap mode and events.</summary>
    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events.Clear(); m_Events.AddRange(value); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable<AnimationState>
    {
        List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] { get { return State(name, false); } }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.enabled; }
        public int GetClipCount() { return m_States.Count; }
        public void AddClip(AnimationClip c, string newName) { RemoveState(newName); m_States.Add(new AnimationState(c, newName)); }
        public AnimationClip GetClip(string name) { AnimationState s = State(name, false); return s != null ? s.clip : null; }
        void RemoveState(string name) { m_States.RemoveAll(s => s.name == name); }

        AnimationState State(string name, bool forDefault)
        {
            foreach (AnimationState s in m_States) if (s.name == name) return s;
            if (forDefault && clip != null)
            {
                AnimationState s = new AnimationState(clip, name);
                m_States.Add(s);
                return s;
            }
            return null;
        }
        AnimationState DefaultState() { return clip == null ? null : State(clip.name, true); }

        public bool Play() { return Play(DefaultState()); }
        public bool Play(string name) { return Play(State(name, false)); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        bool Play(AnimationState s)
        {
            if (s == null || !gameObject.activeInHierarchy) return false;
            foreach (AnimationState o in m_States) if (o != s) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            Media.Add(this);
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = State(name, false); if (s != null) s.time = 0f; }
        public void Sample() { }

        internal bool Advance(float dt)
        {
            if (m_Destroyed || !gameObject.activeInHierarchy || !enabled) return isPlaying && !m_Destroyed;
            bool any = false;
            foreach (AnimationState s in m_States.ToArray())
            {
                if (!s.enabled) continue;
                float from = s.time, to = s.time + dt * s.speed, len = s.length;
                WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
                FireEvents(s.clip, from, Math.Min(to, len), from == 0f);
                if (to >= len && (wm == WrapMode.Loop || wm == WrapMode.PingPong) && len > 0f)
                {
                    to = Mathf.Repeat(to, len);
                    FireEvents(s.clip, 0f, to, true);
                }
                else if (to >= len && wm == WrapMode.ClampForever) to = len;
                else if (to >= len) { s.enabled = false; s.time = 0f; continue; }
                s.time = to;
                any = true;
            }
            return any;
        }

        void FireEvents(AnimationClip c, float from, float to, bool includeFrom)
        {
            foreach (AnimationEvent e in c.events)
            {
                if (e.time > to || e.time < from || (e.time == from && !includeFrom)) continue;
                foreach (Component comp in gameObject.m_Components.ToArray())
                {
                    MonoBehaviour b = comp as MonoBehaviour;
                    if (b == null || b.m_Destroyed) continue;
                    MethodInfo m = Engine.FindMethod(b.GetType(), e.functionName, 1);
                    if (m != null) { Engine.Call(b, m, new object[] { EventArg(m.GetParameters()[0].ParameterType, e) }); continue; }
                    m = Engine.FindMethod(b.GetType(), e.functionName, 0);
                    if (m != null) Engine.Call(b, m, null);
                }
            }
        }
        static object EventArg(Type t, AnimationEvent e)
        {
            if (t == typeof(float)) return e.floatParameter;
            if (t == typeof(int)) return e.intParameter;
            if (t == typeof(string)) return e.stringParameter;
            if (t == typeof(AnimationEvent)) return e;
            return e.objectReferenceParameter;
        }

        public IEnumerator<AnimationState> GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        internal override void OnCloned()
        {
            List<AnimationState> old = m_States;
            m_States = new List<AnimationState>();
            foreach (AnimationState s in old) m_States.Add(new AnimationState(s.clip, s.name) { speed = s.speed, wrapMode = s.wrapMode });
        }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set { m_Keys = new List<Keyframe>(value); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1)
        {
            return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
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

    /// <summary>Holds the state last played; there is no state machine to run.</summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string playingState { get; private set; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { playingState = stateName; }
    }

    public class ParticleSystem : Component
    {
        readonly List<float> m_Lives = new List<float>();
        bool m_Playing, m_Paused;

        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && m_Lives.Count == 0; } }
        public int particleCount { get { return m_Lives.Count; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = true; p.m_Paused = false; Media.Add(p); } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Lives.Clear(); }
        public void Emit(int count) { for (int i = 0; i < count; i++) m_Lives.Add(startLifetime); Media.Add(this); }
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) { m_Lives.Add(lifetime); Media.Add(this); }

        /// <summary>Ages the particles (no emission over time is simulated beyond Emit calls).</summary>
        internal bool Advance(float dt)
        {
            if (m_Destroyed) return false;
            if (m_Paused) return true;
            for (int i = m_Lives.Count - 1; i >= 0; i--) { m_Lives[i] -= dt; if (m_Lives[i] <= 0f) m_Lives.RemoveAt(i); }
            return m_Playing || m_Lives.Count > 0;
        }
        internal override void OnCloned() { m_Playing = m_Paused = false; }
    }
}
