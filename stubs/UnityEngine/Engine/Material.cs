// Stand-in for UnityEngine (engine): Shader, Material, MaterialPropertyBlock. Plain holders of
// shader properties keyed by property id (Shader.PropertyToID; the string overloads go through
// it): floats, vectors (colours are kept as vectors), textures with their scale, keywords.
// Shader globals keep what is set until EngineLoop.Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The property store shared by Material and MaterialPropertyBlock.</summary>
    internal sealed class ShaderProperties
    {
        public readonly Dictionary<int, float> Floats = new Dictionary<int, float>();
        public readonly Dictionary<int, Vector4> Vectors = new Dictionary<int, Vector4>();
        public readonly Dictionary<int, Texture> Textures = new Dictionary<int, Texture>();
        public readonly Dictionary<int, Matrix4x4> Matrices = new Dictionary<int, Matrix4x4>();
        public readonly Dictionary<int, Vector4[]> VectorArrays = new Dictionary<int, Vector4[]>();

        public void Clear()
        {
            Floats.Clear();
            Vectors.Clear();
            Textures.Clear();
            Matrices.Clear();
            VectorArrays.Clear();
        }

        public void CopyFrom(ShaderProperties other)
        {
            Clear();
            foreach (var pair in other.Floats) Floats[pair.Key] = pair.Value;
            foreach (var pair in other.Vectors) Vectors[pair.Key] = pair.Value;
            foreach (var pair in other.Textures) Textures[pair.Key] = pair.Value;
            foreach (var pair in other.Matrices) Matrices[pair.Key] = pair.Value;
            foreach (var pair in other.VectorArrays) VectorArrays[pair.Key] = (Vector4[])pair.Value.Clone();
        }

        public Vector4 GetVector(int id) => Vectors.TryGetValue(id, out Vector4 value) ? value : Vector4.zero;

        public Color GetColor(int id)
        {
            Vector4 v = GetVector(id);
            return new Color(v.x, v.y, v.z, v.w);
        }

        public void SetColor(int id, Color value) => Vectors[id] = new Vector4(value.r, value.g, value.b, value.a);

        public Texture GetTexture(int id) => Textures.TryGetValue(id, out Texture value) ? value : null;
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private static readonly List<string> s_idNames = new List<string>();
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        private static readonly ShaderProperties s_globals = new ShaderProperties();

        static Shader()
        {
            EngineLoop.OnReset += () =>
            {
                // Property ids stay: callers keep them in static fields.
                s_shaders.Clear();
                s_globals.Clear();
            };
        }

        public Shader()
        {
        }

        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            // Any non-null name gives a shader, made on first request; Unity returns null when no
            // shader of that name exists.
            if (!s_shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader { name = name };
                s_shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>A stable id per property name: the same name always gives the same id.</summary>
        public static int PropertyToID(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_idNames.Count + 1;
                s_ids[name] = id;
                s_idNames.Add(name);
            }
            return id;
        }

        public static void WarmupAllShaders()
        {
        }

        public static void SetGlobalInt(int nameID, int value) => s_globals.Floats[nameID] = value;
        public static int GetGlobalInt(string name) => (int)s_globals.Floats.GetValueOrDefault(PropertyToID(name));

        public static void SetGlobalVector(int nameID, Vector4 value) => s_globals.Vectors[nameID] = value;
        public static Vector4 GetGlobalVector(string name) => GetGlobalVector(PropertyToID(name));
        public static Vector4 GetGlobalVector(int nameID) => s_globals.GetVector(nameID);

        public static void SetGlobalVectorArray(int nameID, Vector4[] values) => s_globals.VectorArrays[nameID] = (Vector4[])values.Clone();
        public static Vector4[] GetGlobalVectorArray(string name) => s_globals.VectorArrays.GetValueOrDefault(PropertyToID(name));
    }

    public class Material : Object
    {
        private static readonly int s_colorId = Shader.PropertyToID("_Color");

        [SerializeField] private Shader m_shader;
        [SerializeField] private int m_renderQueue = -1;
        private readonly ShaderProperties m_properties = new ShaderProperties();
        private readonly Dictionary<int, Vector2> m_textureScales = new Dictionary<int, Vector2>();
        private readonly HashSet<string> m_keywords = new HashSet<string>();

        /// <summary>For the asset loader: a material with no shader yet.</summary>
        private Material() : this((Shader)null)
        {
        }

        public Material(Shader shader)
        {
            m_shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of <paramref name="source"/>: shader, properties and keywords.</summary>
        public Material(Material source)
        {
            m_shader = source.m_shader;
            m_renderQueue = source.m_renderQueue;
            name = source.name;
            m_properties.CopyFrom(source.m_properties);
            foreach (var pair in source.m_textureScales) m_textureScales[pair.Key] = pair.Value;
            m_keywords.UnionWith(source.m_keywords);
        }

        public Shader shader { get => m_shader; set => m_shader = value; }

        public Color color { get => GetColor(s_colorId); set => SetColor(s_colorId, value); }

        /// <summary>Nothing is drawn; the pass is always available.</summary>
        public bool SetPass(int pass) => pass >= 0;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_properties.Floats[nameID] = value;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_properties.SetColor(nameID, value);
        public Color GetColor(int nameID) => m_properties.GetColor(nameID);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_properties.Textures[nameID] = value;
        public Texture GetTexture(int nameID) => m_properties.GetTexture(nameID);

        public void SetTextureScale(string name, Vector2 value) => m_textureScales[Shader.PropertyToID(name)] = value;
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly ShaderProperties m_properties = new ShaderProperties();

        public void Clear() => m_properties.Clear();

        internal void CopyFrom(MaterialPropertyBlock other) => m_properties.CopyFrom(other.m_properties);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_properties.Vectors[nameID] = value;

    }
}
