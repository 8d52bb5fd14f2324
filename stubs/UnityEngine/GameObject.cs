// Stand-in for UnityEngine (engine core): GameObject and SendMessageOptions. A GameObject holds its
// Transform (always the first component) and its other components; it lives in a scene (new objects
// go into the active scene) or, for prefabs loaded by Resources and copies being built, outside any
// scene, where it is inactive in the hierarchy and receives no messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which also has DontRequireReceiver, this stub defines only RequireReceiver, so
    /// a caller can't name the option that lets a message go without a receiver.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_activeState;          // activeInHierarchy as last applied to the components
        internal SceneData m_scene;           // the scene of a root object; null outside any scene
        private string m_tag = "Untagged";
        private int m_layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, SceneManager.ActiveSceneData)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, (SceneData)null)
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
            Lifecycle.PlaceInScene(this, SceneManager.ActiveSceneData);
        }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            if (scene != null)
            {
                Lifecycle.PlaceInScene(this, scene);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        /// <summary>Active itself, under active parents, and in a scene.</summary>
        public bool activeInHierarchy
        {
            get { return ActiveInTree && transform.root.gameObject.m_scene != null; }
        }

        /// <summary>Active itself and under active parents, whether or not in a scene (prefabs included).</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any non-empty string is kept as the tag, and null or empty becomes "Untagged"; Unity
            // instead throws for a tag that is not defined in its tag list.
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and
            // logs an error for other values.
            set { m_layer = value; }
        }

        public Scene scene
        {
            get
            {
                SceneData data = transform.root.gameObject.m_scene;
                return data == null ? default(Scene) : new Scene(data.handle);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Lifecycle.UpdateActivation(this);
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType, true);
        }

        /// <summary>
        /// For a T that is neither a component nor an interface, this stub just finds nothing and
        /// returns default, while Unity throws an ArgumentException.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    results.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T t in EnumerateInChildren<T>(transform, includeInactive))
            {
                return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return new List<T>(EnumerateInChildren<T>(transform, includeInactive)).ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(EnumerateInChildren<T>(transform, includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (T t in EnumerateInParents<T>(includeInactive))
            {
                return t;
            }
            return default(T);
        }

        private static IEnumerable<T> EnumerateInChildren<T>(Transform root, bool includeInactive)
        {
            GameObject go = root.m_gameObject;
            if (!includeInactive && !go.ActiveInTree)
            {
                yield break;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is T t)
                {
                    yield return t;
                }
            }
            foreach (Transform child in root.m_Children.ToArray())
            {
                foreach (T t in EnumerateInChildren<T>(child, includeInactive))
                {
                    yield return t;
                }
            }
        }

        private IEnumerable<T> EnumerateInParents<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_gameObject;
                if (!includeInactive && !go.ActiveInTree)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is T found)
                    {
                        yield return found;
                    }
                }
            }
        }

        // ---- Messages ----

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the method of that name (0 or 1 parameter) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Lifecycle.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- Static finders (active objects in loaded scenes) ----

        /// <summary>The first active object with that name; a name with '/' is matched as a path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] parts = name.Trim('/').Split('/');
            bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            foreach (GameObject go in Lifecycle.AllSceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.m_Parent;
                    match = t != null && t.m_gameObject.name == parts[i];
                }
                if (match && (!fromRoot || t.m_Parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Lifecycle.AllSceneObjects())
            {
                // An undefined tag finds nothing and gives null here, unlike Unity, which throws a
                // UnityException for a tag it does not know.
                if (go.activeInHierarchy && go.m_tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
