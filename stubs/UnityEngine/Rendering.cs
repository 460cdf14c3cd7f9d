// Stand-in for the Unity engine (UnityEngine): cameras (with real projection maths), renderers, materials, textures and meshes keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, R16 = 9, DXT1, DXT5 = 12, RGBA4444, BGRA32, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        public Camera() { s_all.Add(this); }
        static List<Camera> Live() { s_all.RemoveAll(c => c.m_destroyed); return s_all.FindAll(c => c.isActiveAndEnabled); }
        public static Camera main => Live().Find(c => c.tag == "MainCamera");
        public static Camera[] allCameras => Live().ToArray();
        public static int allCamerasCount => Live().Count;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        public float aspect { get => m_aspect > 0f ? m_aspect : pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f; set => m_aspect = value; }
        float m_aspect;
        public bool useOcclusionCulling { get; set; } = true;
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
        public Matrix4x4 projectionMatrix
        {
            get => m_proj ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => m_proj = value;
        }
        Matrix4x4? m_proj;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(p);
            Vector4 v = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = v.w == 0f ? 1f : v.w;
            return new Vector3((v.x / w + 1f) * 0.5f, (v.y / w + 1f) * 0.5f, -c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
            Vector3 n = inv.MultiplyPoint(new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, -1f)), f = inv.MultiplyPoint(new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, 1f));
            Vector3 eye = transform.position, fwd = transform.forward;
            if (orthographic) return n + (f - n).normalized * (v.z - nearClipPlane);
            Vector3 dir = (n - eye).normalized; float cos = Vector3.Dot(dir, fwd);
            return eye + dir * (cos > 0f ? v.z / cos : v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(a, b - a);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
        /// <summary>
        /// Any name yields a shader, created and cached on first request, whereas Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { if (!s_shaders.TryGetValue(name, out Shader s)) s_shaders[name] = s = new Shader { name = name }; return s; }
        public static void SetGlobalVector(string name, Vector4 v) => s_globals[name] = v;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        T Get<T>(string n, T d) => m_props.TryGetValue(n, out object v) && v is T t ? t : d;
        public void SetColor(string n, Color c) => m_props[n] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float f) => m_props[n] = f;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetTexture(string n, Texture t) => m_props[n] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => m_props[n + "_ST_o"] = v;
        public void SetTextureScale(string n, Vector2 v) => m_props[n + "_ST_s"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_s", Vector2.one);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_props) m_props[kv.Key] = kv.Value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and only one level is stored, so the miplevel overloads below
        /// read and write that same level.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); this.format = format; }
        public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[Math.Max(0, w * h)]; return true; }
        public Color GetPixel(int x, int y) => m_pixels.Length == 0 ? Color.clear : m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// This samples the nearest pixel, with clamping and no interpolation, where Unity blends
        /// the neighbouring pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public Color[] GetPixels() => (Color[])m_pixels.Clone();
        public Color[] GetPixels(int x, int y, int w, int h) { var r = new Color[w * h]; for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j); return r; }
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void Apply() { }
        /// <summary>
        /// This reports success for any non-empty bytes without decoding them or resizing the
        /// texture. Unity decodes PNG or JPG data and returns false on failure.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        /// <summary>
        /// ReadPixels copies nothing, and EncodeToPNG returns an empty array instead of PNG-encoded
        /// pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToPNG() => new byte[0];
        /// <summary>
        /// This leaves the texture unchanged and gives every input the full unit rect. Unity packs
        /// the textures into this one as an atlas and returns each one's UV rect.
        /// </summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) => Array.ConvertAll(textures, t => new Rect(0f, 0f, 1f, 1f));
    }

    public class RenderTexture : Texture { }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }
    public struct CombineInstance { public Mesh mesh { get; set; } public int subMeshIndex { get; set; } public Matrix4x4 transform { get; set; } }

    public class Mesh : Object
    {
        List<int[]> m_sub = new List<int[]> { new int[0] };
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount { get => m_sub.Count; set { while (m_sub.Count < value) m_sub.Add(new int[0]); if (m_sub.Count > value) m_sub.RemoveRange(value, m_sub.Count - value); } }
        public Bounds bounds { get; set; }
        public int[] GetTriangles(int submesh) => m_sub[submesh];
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero); foreach (Vector3 v in vertices) b.Encapsulate(v); bounds = b;
        }
        public void Optimize() { }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var vs = new List<Vector3>(); var uvs = new List<Vector2>(); var tris = new List<int[]>(); var all = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int o = vs.Count;
                foreach (Vector3 v in ci.mesh.vertices) vs.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                uvs.AddRange(ci.mesh.uv.Length == ci.mesh.vertices.Length ? ci.mesh.uv : new Vector2[ci.mesh.vertices.Length]);
                int[] t = Array.ConvertAll(ci.mesh.GetTriangles(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)), i => i + o);
                if (mergeSubMeshes) all.AddRange(t); else tris.Add(t);
            }
            vertices = vs.ToArray(); uv = uvs.ToArray();
            m_sub = mergeSubMeshes ? new List<int[]> { all.ToArray() } : tris.Count > 0 ? tris : new List<int[]> { new int[0] };
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// This returns the shared mesh itself. Unity's mesh getter makes a per-object copy on
        /// first access, so edits made through it here also reach every other user of that mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        public bool enabled { get; set; } = true;
        /// <summary>
        /// material and sharedMaterial share one slot, where Unity's material getter clones the
        /// shared material for this renderer.
        /// </summary>
        public Material material { get => m_materials.Length > 0 ? m_materials[0] : null; set => m_materials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => m_materials; set => m_materials = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public bool useLightProbes { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, value); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static Color ambientSkyColor { get => ambientLight; set => ambientLight = value; }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct LayerMask
    {
        int m_Mask;
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> s_custom = new Dictionary<string, int>();
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        // Built-in layers keep Unity's numbers; any other name gets the next free user layer (8..31) on first use.
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(s_names, name);
            if (i >= 0 && name != "") return i;
            if (string.IsNullOrEmpty(name)) return -1;
            // Unity returns -1 for a name that is not set up as a layer in the project, while this
            // stub accepts up to 24 new names.
            lock (s_custom) { if (!s_custom.TryGetValue(name, out i)) { if (s_custom.Count >= 24) return -1; s_custom[name] = i = 8 + s_custom.Count; } }
            return i;
        }
        public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }
}
