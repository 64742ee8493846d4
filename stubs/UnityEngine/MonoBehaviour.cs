// Stand-in for the Unity engine: MonoBehaviour with coroutines and Invoke, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_Frame;
        internal bool m_AtEndOfFrame;
        internal bool m_Done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        /// <summary>
        /// This goes through this stub's Debug.Log, which writes only when UNITY_LOG is 1, while
        /// Unity always logs the message.
        /// </summary>
        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public void StopAllCoroutines() { Scheduler.Stop(this); }

        // ---- Invoke (scaled time) ----
        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Scheduler.Invokes.RemoveAll(i => i.Owner == this); }

        internal override void OnCloned() { m_Started = false; }
    }

    /// <summary>Runs coroutines and pending Invokes for the frame loop.</summary>
    internal static class Scheduler
    {
        internal sealed class InvokeEntry { public MonoBehaviour Owner; public string Name; public float Time; }

        internal static List<Coroutine> Running = new List<Coroutine>();
        internal static List<InvokeEntry> Invokes = new List<InvokeEntry>();

        internal static void Reset() { Running = new List<Coroutine>(); Invokes = new List<InvokeEntry>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
            Running.Add(c);
            Advance(c, false);
            return c;
        }

        static void Advance(Coroutine c, bool atEndOfFrame)
        {
            c.m_Frame = Time.frameCount;
            c.m_AtEndOfFrame = atEndOfFrame;
            object y;
            do
            {
                bool more;
                try { more = c.m_Routine.MoveNext(); }
                catch (Exception e) { Engine.Report(e); more = false; }
                if (!more || c.m_Done) { Finish(c); return; }
                y = c.m_Routine.Current;
                if (y is IEnumerator) y = Start(c.m_Owner, (IEnumerator)y);
            }
            while (y is Coroutine && ((Coroutine)y).m_Done);   // a nested routine that already ended: go on at once
            if (y is WaitForSeconds) c.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
            c.m_Wait = y;
        }

        /// <summary>Ends a coroutine; one waiting for it goes on at once.</summary>
        static void Finish(Coroutine c)
        {
            if (c.m_Done && !Running.Contains(c)) return;
            c.m_Done = true;
            Running.Remove(c);
            foreach (Coroutine w in Running.ToArray())
                if (w.m_Wait == (object)c && !w.m_Done && w.m_Owner && w.m_Owner.gameObject.activeInHierarchy) Advance(w, c.m_AtEndOfFrame);
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine c in Running.ToArray())
                if (c.m_Owner == (object)owner) Finish(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.m_Wait;
            if (y is WaitForEndOfFrame) return endOfFrame && !(c.m_AtEndOfFrame && c.m_Frame == Time.frameCount);
            if (endOfFrame) return false;
            if (y is Coroutine) return ((Coroutine)y).m_Done;
            if (c.m_Frame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= c.m_WaitUntil;
            if (y is WWW) return ((WWW)y).isDone;
            return true;
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame).</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in Running.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c, endOfFrame);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Time = Time.time + Math.Max(0f, time) });
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in Invokes.ToArray())
            {
                if (!Invokes.Contains(e) || Time.time < e.Time) continue;
                Invokes.Remove(e);
                if (!e.Owner) continue;
                MethodInfo m = Engine.FindMethod(e.Owner.GetType(), e.Name, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called."); continue; }
                Engine.Call(e.Owner, m, null);
            }
        }
    }
}
