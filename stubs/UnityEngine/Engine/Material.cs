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

        public bool Has(int id)
        {
            return Floats.ContainsKey(id) || Vectors.ContainsKey(id) || Textures.ContainsKey(id) ||
                   Matrices.ContainsKey(id) || VectorArrays.ContainsKey(id);
        }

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

        public float GetFloat(int id) => Floats.TryGetValue(id, out float value) ? value : 0f;

        public Vector4 GetVector(int id) => Vectors.TryGetValue(id, out Vector4 value) ? value : Vector4.zero;

        public Color GetColor(int id)
        {
            Vector4 v = GetVector(id);
            return new Color(v.x, v.y, v.z, v.w);
        }

        public void SetColor(int id, Color value) => Vectors[id] = new Vector4(value.r, value.g, value.b, value.a);

        public Texture GetTexture(int id) => Textures.TryGetValue(id, out Texture value) ? value : null;

        public Matrix4x4 GetMatrix(int id) => Matrices.TryGetValue(id, out Matrix4x4 value) ? value : Matrix4x4.identity;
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
                warmedUp = false;
            };
        }

        public Shader()
        {
        }

        /// <summary>True once WarmupAllShaders has run (stand-in only).</summary>
        public static bool warmedUp { get; private set; }

        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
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
            warmedUp = true;
        }

        public static void SetGlobalFloat(string name, float value) => SetGlobalFloat(PropertyToID(name), value);
        public static void SetGlobalFloat(int nameID, float value) => s_globals.Floats[nameID] = value;
        public static float GetGlobalFloat(string name) => GetGlobalFloat(PropertyToID(name));
        public static float GetGlobalFloat(int nameID) => s_globals.GetFloat(nameID);

        public static void SetGlobalInt(string name, int value) => SetGlobalInt(PropertyToID(name), value);
        public static void SetGlobalInt(int nameID, int value) => s_globals.Floats[nameID] = value;
        public static int GetGlobalInt(string name) => GetGlobalInt(PropertyToID(name));
        public static int GetGlobalInt(int nameID) => (int)s_globals.GetFloat(nameID);

        public static void SetGlobalVector(string name, Vector4 value) => SetGlobalVector(PropertyToID(name), value);
        public static void SetGlobalVector(int nameID, Vector4 value) => s_globals.Vectors[nameID] = value;
        public static Vector4 GetGlobalVector(string name) => GetGlobalVector(PropertyToID(name));
        public static Vector4 GetGlobalVector(int nameID) => s_globals.GetVector(nameID);

        public static void SetGlobalColor(string name, Color value) => SetGlobalColor(PropertyToID(name), value);
        public static void SetGlobalColor(int nameID, Color value) => s_globals.SetColor(nameID, value);
        public static Color GetGlobalColor(string name) => GetGlobalColor(PropertyToID(name));
        public static Color GetGlobalColor(int nameID) => s_globals.GetColor(nameID);

        public static void SetGlobalTexture(string name, Texture value) => SetGlobalTexture(PropertyToID(name), value);
        public static void SetGlobalTexture(int nameID, Texture value) => s_globals.Textures[nameID] = value;
        public static Texture GetGlobalTexture(string name) => GetGlobalTexture(PropertyToID(name));
        public static Texture GetGlobalTexture(int nameID) => s_globals.GetTexture(nameID);

        public static void SetGlobalMatrix(string name, Matrix4x4 value) => SetGlobalMatrix(PropertyToID(name), value);
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) => s_globals.Matrices[nameID] = value;
        public static Matrix4x4 GetGlobalMatrix(string name) => GetGlobalMatrix(PropertyToID(name));
        public static Matrix4x4 GetGlobalMatrix(int nameID) => s_globals.GetMatrix(nameID);

        public static void SetGlobalVectorArray(string name, Vector4[] values) => SetGlobalVectorArray(PropertyToID(name), values);
        public static void SetGlobalVectorArray(int nameID, Vector4[] values) => s_globals.VectorArrays[nameID] = (Vector4[])values.Clone();
        public static void SetGlobalVectorArray(int nameID, List<Vector4> values) => s_globals.VectorArrays[nameID] = values.ToArray();
        public static Vector4[] GetGlobalVectorArray(string name) => GetGlobalVectorArray(PropertyToID(name));
        public static Vector4[] GetGlobalVectorArray(int nameID) =>
            s_globals.VectorArrays.TryGetValue(nameID, out Vector4[] values) ? (Vector4[])values.Clone() : null;
    }

    public class Material : Object
    {
        private static readonly int s_colorId = Shader.PropertyToID("_Color");
        private static readonly int s_mainTexId = Shader.PropertyToID("_MainTex");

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

        public int renderQueue { get => m_renderQueue; set => m_renderQueue = value; }

        public Color color { get => GetColor(s_colorId); set => SetColor(s_colorId, value); }

        public Texture mainTexture { get => GetTexture(s_mainTexId); set => SetTexture(s_mainTexId, value); }

        /// <summary>True when the property has been given a value.</summary>
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => m_properties.Has(nameID);

        public void EnableKeyword(string keyword) => m_keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_keywords.Contains(keyword);

        /// <summary>Nothing is drawn; the pass is always available.</summary>
        public bool SetPass(int pass) => pass >= 0;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_properties.Floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => m_properties.GetFloat(nameID);

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_properties.SetColor(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_properties.GetColor(nameID);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_properties.Vectors[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => m_properties.GetVector(nameID);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_properties.Textures[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => m_properties.GetTexture(nameID);

        public void SetTextureScale(string name, Vector2 value) => m_textureScales[Shader.PropertyToID(name)] = value;
        public Vector2 GetTextureScale(string name) =>
            m_textureScales.TryGetValue(Shader.PropertyToID(name), out Vector2 value) ? value : Vector2.one;
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly ShaderProperties m_properties = new ShaderProperties();

        public void Clear() => m_properties.Clear();

        internal void CopyFrom(MaterialPropertyBlock other) => m_properties.CopyFrom(other.m_properties);

        public bool HasProperty(string name) => m_properties.Has(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => m_properties.Has(nameID);

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_properties.Floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => m_properties.GetFloat(nameID);

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_properties.SetColor(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_properties.GetColor(nameID);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_properties.Vectors[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => m_properties.GetVector(nameID);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_properties.Textures[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => m_properties.GetTexture(nameID);
    }
}
