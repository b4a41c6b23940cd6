// Stand-in of Unity's renderers, materials, shaders, meshes and art assets (sprites, textures), for running this
// project without Unity: they keep their state (positions, colours, material properties, pixels) and draw nothing.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// A component that draws; only its subclasses are added to objects. Its materials are kept as slots:
    /// reading material(s) first gives the renderer its own copies, as Unity does, so a change reaches no other renderer.
    /// </summary>
    public abstract class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        /// <summary>The first slot, made this renderer's own copy (named "… (Instance)") when it is not yet.</summary>
        public Material material
        {
            get => m_Materials.Length == 0 ? null : Own(0);
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        /// <summary>Every slot, each made this renderer's own copy; the array is a copy too, so assign it back to change the slots.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        Material Own(int slot)
        {
            var m = m_Materials[slot];
            if (m == null || m.owner == this) return m;
            return m_Materials[slot] = new Material(m) { name = m.name + " (Instance)", owner = this };
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The shapes GameObject.CreatePrimitive makes.</summary>
    public enum PrimitiveType { Cylinder = 2 }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    /// <summary>Geometry kept as data; like Unity's, the arrays it hands out and takes are copies.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        Color32[] cols = new Color32[0];

        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])(value ?? new int[0]).Clone(); }
        public Color32[] colors32 { get => (Color32[])cols.Clone(); set => cols = (Color32[])(value ?? new Color32[0]).Clone(); }

        /// <summary>Normals only light the drawing, so there is nothing to compute.</summary>
        public void RecalculateNormals() { }
    }

    /// <summary>
    /// A line through positionCount points. Raising the count keeps the points there are (new ones are zero);
    /// an index outside the points logs an error and changes nothing, as Unity does.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                value = Math.Max(0, value);
                if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return m_Positions[index];
        }

        /// <summary>Sets the first points from the array, as many as both have; positionCount is set first, as Unity requires.</summary>
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < Math.Min(positions.Length, m_Positions.Count); i++) m_Positions[i] = positions[i];
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder { get; set; }
    }

    /// <summary>
    /// A material's properties are kept by name, so what is set reads back. Every stand-in shader declares _Color
    /// (white) and _MainTex, as the app's shaders (Standard, Sprites/Default, the pipeline's Lit) do.
    /// </summary>
    public class Material : Object
    {
        [NonSerialized] internal Renderer owner;
        readonly Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, (Texture tex, Vector2 offset, Vector2 scale)> textures = new Dictionary<string, (Texture, Vector2, Vector2)>();
        readonly Dictionary<string, bool> passes = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        readonly HashSet<string> keywords = new HashSet<string>();
        int queue = -1;

        public Material(Shader shader)
        {
            this.shader = shader ?? throw new ArgumentNullException(nameof(shader));
            name = "";
            colors["_Color"] = Color.white;
            textures["_MainTex"] = (null, Vector2.zero, Vector2.one);
        }

        /// <summary>A copy of the source's shader, name and every property.</summary>
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, (Texture, Vector2, Vector2)>(source.textures);
            passes = new Dictionary<string, bool>(source.passes, StringComparer.OrdinalIgnoreCase);
            tags = new Dictionary<string, string>(source.tags);
            keywords = new HashSet<string>(source.keywords);
            queue = source.queue;
        }

        /// <summary>The "_Color" property.</summary>
        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : default; set => colors["_Color"] = value; }

        /// <summary>The "_MainTex" texture, offset and scale.</summary>
        public Texture mainTexture { get => MainTex.tex; set => textures["_MainTex"] = (value, MainTex.offset, MainTex.scale); }
        public Vector2 mainTextureOffset { get => MainTex.offset; set => textures["_MainTex"] = (MainTex.tex, value, MainTex.scale); }
        public Vector2 mainTextureScale { get => MainTex.scale; set => textures["_MainTex"] = (MainTex.tex, MainTex.offset, value); }
        (Texture tex, Vector2 offset, Vector2 scale) MainTex => textures.TryGetValue("_MainTex", out var t) ? t : (null, Vector2.zero, Vector2.one);

        /// <summary>-1 (the default) takes the shader's queue, which is Geometry (2000) for every stand-in shader.</summary>
        public int renderQueue { get => queue >= 0 ? queue : 2000; set => queue = value; }

        /// <summary>Whether the shader declares the property.</summary>
        public bool HasProperty(string name) => name == "_Color" || name == "_MainTex";

        /// <summary>Kept as a float, as Unity keeps integer properties.</summary>
        public void SetInt(string name, int value) => floats[name] = value;
        public void SetShaderPassEnabled(string passName, bool enabled) => passes[passName] = enabled;
        public void SetOverrideTag(string tag, string val) => tags[tag] = val;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    /// <summary>Shaders only draw: Find gives the one shader of each name, and global values are kept until the world resets.</summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

        static Shader() => World.Resetting += globalMatrices.Clear;
        Shader() { }

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name ?? "", out var s)) shaders[name ?? ""] = s = new Shader { name = name };
            return s;
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globalMatrices[name] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Bilinear = 1 }
    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>
    /// Keeps its pixels as 8-bit RGBA, row by row from the bottom left, starting transparent black. Get and Set work on
    /// these pixels at once; Apply only uploads for drawing. A coordinate outside reads by wrapMode (clamped or repeated).
    /// </summary>
    public class Texture2D : Texture
    {
        readonly Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            pixels = new Color32[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return default;
            var c = pixels[Wrap(y, height) * width + Wrap(x, width)];
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        /// <summary>A pixel outside the texture is left alone.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = Bytes(color);
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Bytes(colors[i]);
        }

        public void Apply() { }

        int Wrap(int i, int size) => wrapMode == TextureWrapMode.Clamp ? Math.Clamp(i, 0, size - 1) : ((i % size) + size) % size;
        static byte Byte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        static Color32 Bytes(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
    }

    /// <summary>A texture that a camera or a viewer draws into; only its presence is checked.</summary>
    public class RenderTexture : Texture { }

    /// <summary>Art is a blank placeholder.</summary>
    public sealed class Sprite : Object
    {
        public Texture texture { get; set; }
    }

    /// <summary>Editor drawing aids: they keep their colour and draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Blend factors, with Unity's values (they are stored as the material's _SrcBlend and _DstBlend).</summary>
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
