// Stand-in for the Unity engine: UnityEngine.Object (null once destroyed, Destroy, Instantiate, Find).
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class Object
    {
        static int s_NextId = 1;
        internal bool m_Destroyed;
        int m_Id = s_NextId++;
        internal string m_Name = "";

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { Component c = this as Component; return c != null ? (c.m_GameObject != null ? c.m_GameObject.m_Name : "") : m_Name; }
            set { Component c = this as Component; if (c != null) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----
        /// <summary>Like Unity: the object goes at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.PendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            // A child object marks its whole root here, while Unity only logs a warning for a
            // non-root object and keeps nothing.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- finding ----
        /// <summary>Like Unity: only objects active in the hierarchy (and their components).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T) return (T)(Object)go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T) return (T)(Object)c;
            }
            return null;
        }

        // ---- cloning ----
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation);
        }

        /// <summary>Copy of a non-scene object (material, texture, clip); scene objects are cloned by the engine.</summary>
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_Id = s_NextId++;
            o.m_Destroyed = false;
            return o;
        }
        internal static void ResetIds() { s_NextId = 1; }
    }
}
