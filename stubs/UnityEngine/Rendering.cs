// Stand-in for the Unity engine: renderers, materials, shaders, textures, meshes, text meshes and cameras.
// Nothing is drawn: all of it is plain state the host can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Instance;   // the copy this renderer made on reading .material

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>Like Unity: the first read makes this renderer its own copy of the shared material (a blank one if none).</summary>
        public Material material
        {
            get
            {
                Material s = sharedMaterial;
                if (s != null && s == m_Instance) return s;
                m_Instance = s != null ? new Material(s) : new Material((Shader)null);
                m_Instance.name = (s != null ? s.name : "Default-Material") + " (Instance)";
                sharedMaterial = m_Instance;
                return m_Instance;
            }
            set { sharedMaterial = value; }
        }
        /// <summary>World box: the text it shows, else a unit quad, scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                TextMesh tm = GetComponent<TextMesh>();
                Vector3 size = tm != null ? tm.LocalSize() : Vector3.one;
                Vector3 s = t.lossyScale;
                return new Bounds(t.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
        internal override void OnCloned() { m_Instance = null; }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; }
        /// <summary>A blank placeholder shader carrying the name.</summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; m_Props["_Color"] = Color.white; m_Props["_MainTex"] = null; }
        public Material(Material source) { name = source.name; shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); }
        public Material() : this((Shader)null) { }

        public Shader shader { get; set; }
        public Color color { get { return (Color)m_Props["_Color"]; } set { m_Props["_Color"] = value; } }

        public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
        public void SetTexture(string propertyName, Texture value) { m_Props[propertyName] = value; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A blank placeholder image of the given size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4, Default = 7 }

    public class RenderTexture : Texture
    {
        /// <summary>Default resolves to ARGB32, the format a plain (GPU-less) frame buffer has.</summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height;
            this.format = format == RenderTextureFormat.Default ? RenderTextureFormat.ARGB32 : format;
        }
        public RenderTextureFormat format { get; private set; }
        /// <summary>Nothing is allocated without a GPU, so creation always succeeds.</summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;

        /// <summary>Unscaled size of the text block: one unit per character and per line.</summary>
        internal Vector3 LocalSize()
        {
            string[] lines = (text ?? "").Split('\n');
            int cols = 0;
            foreach (string l in lines) cols = Math.Max(cols, l.Length);
            return new Vector3(cols, lines.Length, 0f);
        }
    }

    /// <summary>Maps screen pixels to the world with the camera's position and size (no rotation).</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                    if (!go.m_Destroyed && go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Component c in go.m_Components)
                            if (c is Camera && !c.m_Destroyed && ((Camera)c).enabled) return (Camera)c;
                return null;
            }
        }

        float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeightAt(p.z), hw = hh * aspect;
            Vector3 c = transform.position;
            float nx = pixelWidth == 0 ? 0f : p.x / pixelWidth * 2f - 1f, ny = pixelHeight == 0 ? 0f : p.y / pixelHeight * 2f - 1f;
            return new Vector3(c.x + nx * hw, c.y + ny * hh, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float z = w.z - c.z, hh = HalfHeightAt(z), hw = hh * aspect;
            float nx = hw == 0f ? 0f : (w.x - c.x) / hw, ny = hh == 0f ? 0f : (w.y - c.y) / hh;
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, z);
        }
    }
}
