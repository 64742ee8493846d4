// Stand-in for the Unity engine: the player loop (scene, messages, destroy, level loads) and the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the program playing the Unity player's part calls.</summary>
    public static class EngineHost
    {
        /// <summary>Fresh world: destroys every object at once and clears all engine state; PlayerPrefs load from the folder.</summary>
        public static void Reset(string persistentDataPath) { Engine.Reset(persistentDataPath); }
        /// <summary>Builder that Application.LoadLevel(name) calls to create the level's objects.</summary>
        public static void RegisterLevel(string name, Action build) { Engine.Levels[name] = build; }
        /// <summary>Runs a builder like a scene load: Awake/OnEnable of what it adds come after it returns,
        /// so fields set by the builder are in place before Awake (as the Inspector's are).</summary>
        public static void Build(Action build) { Engine.RunDeferred(build); }
        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt) { Engine.Step(dt); }
        public static IEnumerable<GameObject> AllGameObjects
        {
            get { return Engine.Objects.FindAll(o => !o.m_Destroyed); }
        }
        /// <summary>Exceptions thrown by scripts (messages, coroutines, Invoke); the frame goes on, as in Unity.</summary>
        public static List<Exception> Exceptions { get { return Engine.Exceptions; } }
        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void SendApplicationPause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
    }

    internal static class Engine
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Object> PendingDestroy = new List<Object>();
        internal static Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        internal static List<Exception> Exceptions = new List<Exception>();
        internal static string PendingLevel;
        static int s_Defer;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Reset(string path)
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
            Objects = new List<GameObject>();
            Behaviours = new List<MonoBehaviour>();
            PendingDestroy = new List<Object>();
            Levels = new Dictionary<string, Action>();
            Exceptions = new List<Exception>();
            PendingLevel = null;
            s_Defer = 0;
            Object.ResetIds();
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset(path);
            PlayerPrefs.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            Random.Reset();
            Debug.Reset();
            Shader.globalMaximumLOD = 0;
            AudioListener.Reset();
            Gizmos.color = Color.white;
            Media.Reset();
        }

        // ---- messages ----
        /// <summary>Instance method by name with the given argument count, any accessibility, declared on the type or a base.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.ContainsGenericParameters) { m = mi; break; }
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static bool Send(Component c, string msg)
        {
            MethodInfo m = FindMethod(c.GetType(), msg, 0);
            if (m == null) return false;
            object r = Call(c, m, null);
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Awake, OnEnable and Update included, unlike Unity, where Awake and Update can't be
            // coroutines.
            if (r is IEnumerator && c is MonoBehaviour && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            return true;
        }

        internal static bool SendWithArg(MonoBehaviour b, string msg, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), msg, 1);
            if (m != null) { Call(b, m, new object[] { arg }); return true; }
            m = FindMethod(b.GetType(), msg, 0);
            if (m != null) { Call(b, m, null); return true; }
            return false;
        }

        internal static void Broadcast(string msg, object arg)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Live)
                {
                    MethodInfo m = FindMethod(b.GetType(), msg, arg == null ? 0 : 1);
                    if (m != null) Call(b, m, arg == null ? null : new object[] { arg });
                }
        }

        // ---- activation ----
        internal static void RunDeferred(Action build)
        {
            s_Defer++;
            try { build(); }
            finally { s_Defer--; }
            if (s_Defer == 0)
                foreach (GameObject go in Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) Sync(go);
        }

        /// <summary>Brings a component's messages in line with its object's active state: Awake once, OnEnable/OnDisable on change.</summary>
        internal static void SyncComponent(Component c)
        {
            if (s_Defer > 0 || c.m_Destroyed) return;
            GameObject go = c.m_GameObject;
            if (go.activeInHierarchy)
            {
                if (!c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); }
                Behaviour b = c as Behaviour;
                if (b != null && b.m_Enabled && !b.m_Live && !b.m_Destroyed && go.activeInHierarchy) { b.m_Live = true; Send(b, "OnEnable"); }
                else if (b != null && !b.m_Enabled && b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
            }
            else
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
                if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
            }
        }

        internal static void Sync(GameObject go)
        {
            if (s_Defer > 0 || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) SyncComponent(c);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) Sync(t.m_GameObject);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.m_Destroyed) return;
            GameObject go = o as GameObject;
            Component comp = o as Component;
            if (go != null)
            {
                Disable(go);
                DestroyTree(go);
                go.m_Transform.DetachFromParent();
            }
            else if (comp is Transform) Debug.LogError("Destroying the Transform component is not allowed.");
            else if (comp != null) DestroyComponent(comp);
            else o.m_Destroyed = true;
        }

        static void Disable(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_Live && !b.m_Destroyed) { b.m_Live = false; Send(b, "OnDisable"); }
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) Disable(t.m_GameObject);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
            go.m_Transform.m_Destroyed = true;
            go.m_Destroyed = true;
            Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
            if (c.m_Awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Behaviours.Remove(mb);
                Scheduler.Stop(mb);
                Scheduler.Invokes.RemoveAll(i => i.Owner == (object)mb);
            }
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100 && PendingDestroy.Count > 0; guard++)
            {
                Object[] due = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        // ---- levels ----
        internal static void LoadLevelNow(string name)
        {
            Action build;
            // A level with no builder throws, and since LoadLevelNow runs inside Step the
            // exception reaches the host, unlike Unity, where loading an unknown level logs an
            // error and play goes on.
            if (!Levels.TryGetValue(name, out build))
                throw new InvalidOperationException("Level '" + name + "' has no builder: call EngineHost.RegisterLevel(\"" + name + "\", ...) first.");
            foreach (GameObject go in Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            PendingDestroy.RemoveAll(o => !o);
            Application.s_LoadedLevelName = name;
            RunDeferred(build);
        }

        // ---- cloning (Instantiate) ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (srcGo == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            s_Defer++;
            try
            {
                clone = CloneTree(srcGo, null, map);
                clone.name = srcGo.name + "(Clone)";
                Transform t = clone.m_Transform;
                t.position = position ?? srcGo.m_Transform.position;
                t.rotation = rotation ?? srcGo.m_Transform.rotation;
                foreach (KeyValuePair<Object, Object> kv in map)
                    if (kv.Value is Component && !(kv.Value is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            }
            finally { s_Defer--; }
            if (s_Defer == 0) Sync(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer; go.tag = src.tag; go.hideFlags = src.hideFlags;
            go.m_Transform.CopyLocal(src.m_Transform);
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                if (n is MonoBehaviour) Behaviours.Add((MonoBehaviour)n);
                map[c] = n;
            }
            foreach (Transform ch in src.m_Transform.m_Children) CloneTree(ch.m_GameObject, go.m_Transform, map);
            return go;
        }

        /// <summary>Copies what Unity would serialize: engine parts' state in full, scripts' public fields.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Script fields are copied only when public, so a private SerializeField field
                    // keeps its initial value and a public NonSerialized field is still copied,
                    // unlike Unity, which decides by those attributes.
                    if (!engine && !f.IsPublic) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            dst.OnCloned();
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if ((object)o != null) { Object r; return map.TryGetValue(o, out r) ? r : v; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            // Any other value, such as an instance of a serializable class, a dictionary or a
            // class element inside a copied list, ends up shared by the original and the clone,
            // unlike Unity, which gives the clone its own copy of serializable class values.
            return v;
        }

        // ---- the frame ----
        internal static void Step(float dt)
        {
            // Step itself sends Start, Update and LateUpdate but no FixedUpdate, unlike Unity's
            // player loop, which calls FixedUpdate on a fixed timestep.
            Time.Advance(dt);
            Input.BeginFrame();
            MonoBehaviour[] bs = Behaviours.ToArray();
            foreach (MonoBehaviour b in bs)
                if (!b.m_Destroyed && b.m_Live && !b.m_Started) { b.m_Started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in bs)
                if (!b.m_Destroyed && b.m_Live && b.m_Started) Send(b, "Update");
            Scheduler.Run(false);
            Media.Advance();
            foreach (MonoBehaviour b in Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Live && b.m_Started) Send(b, "LateUpdate");
            Scheduler.RunInvokes();
            Scheduler.Run(true);
            ProcessDestroys();
            if (PendingLevel != null)
            {
                string name = PendingLevel;
                PendingLevel = null;
                LoadLevelNow(name);
                ProcessDestroys();
            }
        }
    }
}
