// Stand-in for UnityEngine (engine core): Resources. Assets are JSON files at
// Resources/<path>.json beside the running assemblies (AppContext.BaseDirectory; src/Resources/** is
// copied there). Loaded assets are cached per path.
//
// ASSET FORMAT
// - A ScriptableObject or other plain asset:
//     {"type": "TypeName", "fields": {...}}
//   It is named after the last part of its path. A ScriptableObject gets Awake and OnEnable once loaded.
//   A TextAsset is {"type": "TextAsset", "fields": {"text": "..."}}, or a Resources/<path>.txt / .bytes file.
// - A prefab (a tree of objects):
//     {"name": "X", "active": true, "layer": 0, "tag": "Untagged",
//      "components": [{"type": "TypeName", "enabled": true, "fields": {...}}, ...],
//      "children": [ <same form>, ... ]}
//   Every key is optional ("name" defaults to the last part of the path for the root, "GameObject"
//   for a child). Each object has its Transform already: list {"type": "Transform"} (or
//   "RectTransform", which replaces it) only to set its fields (localPosition, localRotation,
//   localEulerAngles, localScale; anchorMin, anchorMax, anchoredPosition, sizeDelta, pivot).
//   Components required by [RequireComponent] are added when missing.
//   A loaded prefab is kept inactive and outside the scenes (it receives no messages);
//   Resources.Load<SomeComponent>(path) returns that component of the prefab root, Load<Transform> its
//   transform; Object.Instantiate makes a live copy.
// - Field values follow JsonUtility's rules (public and [SerializeField] fields; JSON numbers, strings,
//   booleans, arrays and objects for serializable data; enums by name or number; a LayerMask or other
//   one-field struct may be given as its number). A field may be named as declared ("m_speed"), by a
//   [FormerlySerializedAs] name, or without the m_ prefix and case ("speed", "localPosition").
//   References to engine objects:
//     {"ref": "Child/Path"} or {"ref": "Child/Path:ComponentType"} — an object or component in the same
//         prefab ("" or "." is the root); without a type, the field's type decides (GameObject,
//         Transform or the component of that type);
//     {"asset": "Some/Resources/Path"} or {"asset": "Some/Resources/Path:Type"} — another asset;
//     null — no reference.
// - Type names resolve by full name (nested types with '.' or '+'), then by simple name, over the
//   loaded assemblies (Downhill, Stubs).
// Art (Sprite, Texture2D, Texture, Mesh, Material, Shader, AudioClip, Font, sprite assets, and the
// stand-ins' rendering and audio types) with no file gives a blank placeholder named after the path;
// any other missing asset gives null (and logs nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        private static readonly HashSet<string> s_artNames = new HashSet<string>
        {
            "Sprite", "Texture", "Texture2D", "Texture3D", "Cubemap", "RenderTexture", "Mesh", "Material", "Shader",
            "AudioClip", "Font", "PhysicMaterial", "AnimationClip", "RuntimeAnimatorController", "TMP_SpriteAsset",
            "TMP_FontAsset", "ComputeShader",
        };

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = (path ?? string.Empty).Replace('\\', '/').Trim('/');
            return Select(LoadMain(key, type), type);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        /// <summary>Loads at once; the request completes on the next frame.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_asset = Load(path, type);
            request.Queue();
            return request;
        }

        /// <summary>Loaded assets stay cached (they may still be referenced), so this completes at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCache()
        {
            foreach (Object o in new List<Object>(s_cache.Values))
            {
                Lifecycle.DestroyNow(o);
            }
            s_cache.Clear();
        }

        private static Object Select(Object main, Type type)
        {
            if (main == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(main))
            {
                return main;
            }
            if (main is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        private static string FilePath(string key, string extension)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", key + extension);
        }

        private static string LastPart(string key)
        {
            return key.Substring(key.LastIndexOf('/') + 1);
        }

        private static Object LoadMain(string key, Type type)
        {
            if (s_cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            string json = FilePath(key, ".json");
            if (File.Exists(json))
            {
                return LoadJson(key, json);
            }
            foreach (string extension in new[] { ".txt", ".bytes" })
            {
                string file = FilePath(key, extension);
                if (File.Exists(file))
                {
                    TextAsset text = extension == ".txt" ? new TextAsset(File.ReadAllText(file)) : new TextAsset(File.ReadAllBytes(file));
                    text.name = LastPart(key);
                    s_cache[key] = text;
                    return text;
                }
            }
            if (!IsArt(type))
            {
                return null;
            }
            string artKey = key + "|" + type.FullName;
            if (s_cache.TryGetValue(artKey, out cached) && cached != null)
            {
                return cached;
            }
            Object placeholder = CreateArt(type);
            placeholder.name = LastPart(key);
            s_cache[artKey] = placeholder;
            return placeholder;
        }

        private static bool IsArt(Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.Assembly != typeof(Object).Assembly)
            {
                return false;
            }
            string ns = type.Namespace ?? string.Empty;
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (s_artNames.Contains(t.Name))
                {
                    return true;
                }
            }
            return ns.StartsWith("UnityEngine.Rendering", StringComparison.Ordinal) || ns.StartsWith("UnityEngine.Audio", StringComparison.Ordinal);
        }

        /// <summary>A blank instance: the parameterless constructor, else the shortest one given zeros, ones and nulls.</summary>
        private static Object CreateArt(Type type)
        {
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (best == null || c.GetParameters().Length < best.GetParameters().Length)
                {
                    best = c;
                }
            }
            if (best != null)
            {
                ParameterInfo[] ps = best.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    args[i] = pt == typeof(int) ? 1 : pt == typeof(float) ? 1f : pt.IsValueType ? Activator.CreateInstance(pt) : null;
                }
                try
                {
                    return (Object)best.Invoke(args);
                }
                catch (TargetInvocationException)
                {
                }
            }
            return (Object)RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- JSON assets ----

        private static Object LoadJson(string key, string file)
        {
            string context = "Resources/" + key + ".json";
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                JsonElement root = doc.RootElement;
                bool isPrefab = !root.TryGetProperty("type", out JsonElement typeName)
                    || root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _);
                return isPrefab ? LoadPrefab(key, root, context) : LoadAsset(key, root, typeName.GetString(), context);
            }
        }

        private static Object LoadAsset(string key, JsonElement root, string typeName, string context)
        {
            Type type = SerializedData.ResolveType(typeName);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError(context + ": unknown asset type '" + typeName + "'");
                return null;
            }
            Object asset = (Object)SerializedData.NewInstance(type);
            asset.name = LastPart(key);
            s_cache[key] = asset;
            if (root.TryGetProperty("fields", out JsonElement fields) && fields.ValueKind == JsonValueKind.Object)
            {
                SerializedData.Apply(asset, fields, (value, fieldType) => Resolve(value, fieldType, null, context), context);
            }
            SerializedData.Normalize(asset, 0);
            if (asset is ScriptableObject)
            {
                Messages.Call(asset, "Awake");
                Messages.Call(asset, "OnEnable");
            }
            return asset;
        }

        private static Object LoadPrefab(string key, JsonElement root, string context)
        {
            List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
            GameObject go = BuildNode(root, LastPart(key), pending, context);
            s_cache[key] = go;
            foreach (KeyValuePair<Component, JsonElement> entry in pending)
            {
                SerializedData.Apply(entry.Key, entry.Value, (value, fieldType) => Resolve(value, fieldType, go, context), context);
            }
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                SerializedData.Normalize(c, 0);
            }
            return go;
        }

        private static GameObject BuildNode(JsonElement node, string defaultName, List<KeyValuePair<Component, JsonElement>> pending, string context)
        {
            string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            GameObject go = new GameObject(name, (SceneData)null);
            if (node.TryGetProperty("active", out JsonElement active))
            {
                go.m_activeSelf = active.GetBoolean();
            }
            if (node.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.GetInt32();
            }
            if (node.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (node.TryGetProperty("isStatic", out JsonElement isStatic))
            {
                go.isStatic = isStatic.GetBoolean();
            }
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement entry in components.EnumerateArray())
                {
                    string typeName = entry.TryGetProperty("type", out JsonElement tn) ? tn.GetString() : null;
                    Type type = SerializedData.ResolveType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogError(context + ": unknown component type '" + typeName + "' on " + name);
                        continue;
                    }
                    Component c = Lifecycle.Attach(go, type);
                    if (entry.TryGetProperty("enabled", out JsonElement enabled) && c is Behaviour b)
                    {
                        b.m_enabled = enabled.GetBoolean();
                    }
                    if (entry.TryGetProperty("fields", out JsonElement fields) && fields.ValueKind == JsonValueKind.Object)
                    {
                        pending.Add(new KeyValuePair<Component, JsonElement>(c, fields.Clone()));
                    }
                }
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Lifecycle.AddRequired(go, c.GetType());
            }
            for (int i = 0; i < pending.Count; i++)
            {
                // A RectTransform added for a required component replaced the Transform listed earlier.
                if (pending[i].Key is Transform old && old.m_destroyed && old.m_gameObject == go)
                {
                    pending[i] = new KeyValuePair<Component, JsonElement>(go.transform, pending[i].Value);
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement childNode in children.EnumerateArray())
                {
                    GameObject child = BuildNode(childNode, "GameObject", pending, context);
                    Lifecycle.Attach(child.transform, go.transform);
                }
            }
            return go;
        }

        /// <summary>Resolves {"ref": ...} within the prefab root and {"asset": ...} through Load.</summary>
        private static Object Resolve(JsonElement value, Type fieldType, GameObject root, string context)
        {
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("ref", out JsonElement r))
            {
                Split(r.GetString(), out string path, out string typeName);
                GameObject go = null;
                if (root != null)
                {
                    Transform t = path.Length == 0 || path == "." ? root.transform : root.transform.Find(path);
                    go = t == null ? null : t.gameObject;
                }
                if (go == null)
                {
                    Debug.LogWarning(context + ": reference '" + r.GetString() + "' not found");
                    return null;
                }
                Object found = typeName != null ? go.GetComponent(SerializedData.ResolveType(typeName) ?? typeof(void)) : ObjectFor(go, fieldType);
                return fieldType.IsInstanceOfType(found) ? found : null;
            }
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("asset", out JsonElement a))
            {
                Split(a.GetString(), out string path, out string typeName);
                Type want = typeName != null ? SerializedData.ResolveType(typeName) : fieldType;
                Object found = want == null ? null : Load(path, want);
                if (found is GameObject go && !fieldType.IsInstanceOfType(found))
                {
                    found = ObjectFor(go, fieldType);
                }
                if (found == null)
                {
                    Debug.LogWarning(context + ": asset '" + a.GetString() + "' not found");
                }
                return fieldType.IsInstanceOfType(found) ? found : null;
            }
            Debug.LogWarning(context + ": a reference must be {\"ref\": ...}, {\"asset\": ...} or null, not " + value.GetRawText());
            return null;
        }

        private static void Split(string text, out string path, out string typeName)
        {
            text = text ?? string.Empty;
            int colon = text.LastIndexOf(':');
            path = colon < 0 ? text : text.Substring(0, colon);
            typeName = colon < 0 ? null : text.Substring(colon + 1);
        }

        private static Object ObjectFor(GameObject go, Type fieldType)
        {
            if (fieldType.IsAssignableFrom(typeof(GameObject)))
            {
                return go;
            }
            if (typeof(Component).IsAssignableFrom(fieldType))
            {
                return go.GetComponent(fieldType);
            }
            return null;
        }
    }
}
