// Stand-in for the Unity engine: renderers, materials, shaders, textures, meshes, text meshes and cameras.
// Nothing is drawn: all of it is plain state the host can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Shared = new Material[0];
        Material m_Instance;   // the copy this renderer made on reading .material

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public Material sharedMaterial
        {
            get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
            set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = (Material[])value.Clone(); } }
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
        public Material[] materials
        {
            get
            {
                Material first = material;
                for (int i = 1; i < m_Shared.Length; i++)
                    if (m_Shared[i] != null && !m_Shared[i].name.EndsWith(" (Instance)")) { m_Shared[i] = new Material(m_Shared[i]); m_Shared[i].name += " (Instance)"; }
                return (Material[])m_Shared.Clone();
            }
            set { sharedMaterials = value; }
        }
        /// <summary>World box: a unit quad scaled by the transform, or the mesh or text it shows.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 size = Vector3.one, center = Vector3.zero;
                TextMesh tm = GetComponent<TextMesh>();
                MeshFilter mf = GetComponent<MeshFilter>();
                if (tm != null) { size = tm.LocalSize(); }
                else if (mf != null && mf.sharedMesh != null) { size = mf.sharedMesh.bounds.size; center = mf.sharedMesh.bounds.center; }
                Vector3 s = t.lossyScale;
                return new Bounds(t.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
        internal override void OnCloned() { m_Instance = null; m_Shared = (Material[])m_Shared.Clone(); }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

    public class Shader : Object
    {
        public static int globalMaximumLOD { get; set; }
        public int maximumLOD { get; set; }
        public bool isSupported { get { return true; } }
        /// <summary>A blank placeholder shader carrying the name.</summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; m_Props["_Color"] = Color.white; m_Props["_MainTex"] = null; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        public Material() : this((Shader)null) { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetVector2("_MainTex_ST_Offset", Vector2.zero); } set { m_Props["_MainTex_ST_Offset"] = value; } }
        public Vector2 mainTextureScale { get { return GetVector2("_MainTex_ST_Scale", Vector2.one); } set { m_Props["_MainTex_ST_Scale"] = value; } }
        Vector2 GetVector2(string n, Vector2 d) { object v; return m_Props.TryGetValue(n, out v) && v is Vector2 ? (Vector2)v : d; }

        public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color value) { m_Props[propertyName] = value; }
        public Color GetColor(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : new Color(0, 0, 0, 0); }
        public void SetTexture(string propertyName, Texture value) { m_Props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) ? v as Texture : null; }
        public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
        public void SetVector(string propertyName, Vector4 value) { m_Props[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { object v; return m_Props.TryGetValue(propertyName, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
        }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A blank placeholder image of the given size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; format = TextureFormat.RGBA32; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; }
        public void Apply() { }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7
    }

    public class RenderTexture : Texture
    {
        /// <summary>Default resolves to ARGB32, the format a plain (GPU-less) frame buffer has.</summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth;
            this.format = format == RenderTextureFormat.Default ? RenderTextureFormat.ARGB32 : format;
        }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        bool m_Created;
        public bool Create() { m_Created = true; return true; }
        public bool IsCreated() { return m_Created; }
        public void Release() { m_Created = false; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (Vector3 v in vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                Vector3 f = Vector3.Cross(b - a, c - a);
                n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        public void MarkDynamic() { }
        internal override Object CloneAsset()
        {
            Mesh m = new Mesh { vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(),
                                uv2 = (Vector2[])uv2.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds };
            m.name = name;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Instance;
        public Mesh sharedMesh { get; set; }
        /// <summary>Like Unity: the first read gives this filter its own copy (a new mesh if none).</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && sharedMesh == m_Instance) return m_Instance;
                m_Instance = sharedMesh != null ? (Mesh)sharedMesh.CloneAsset() : new Mesh();
                sharedMesh = m_Instance;
                return m_Instance;
            }
            set { sharedMesh = value; }
        }
        internal override void OnCloned() { m_Instance = null; }
    }

    public class Font : Object { }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }

        /// <summary>Unscaled size of the text block: one characterSize per character and per line.</summary>
        internal Vector3 LocalSize()
        {
            string[] lines = (text ?? "").Split('\n');
            int cols = 0;
            foreach (string l in lines) cols = Math.Max(cols, l.Length);
            return new Vector3(cols * characterSize, lines.Length * characterSize * lineSpacing, 0f);
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Maps screen pixels to the world with the camera's position and size (no rotation).</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (GameObject go in Engine.Objects)
                    if (!go.m_Destroyed && go.activeInHierarchy)
                        foreach (Component c in go.m_Components)
                            if (c is Camera && !c.m_Destroyed && ((Camera)c).enabled) r.Add((Camera)c);
                return r.ToArray();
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
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z)); }
    }
}
