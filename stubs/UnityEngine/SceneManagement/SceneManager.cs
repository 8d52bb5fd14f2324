// Stand-in for UnityEngine.SceneManagement (engine core): SceneManager, Scene, LoadSceneMode.
// Scenes are engine content and are not written: loading a scene by name (or build index; index 0 is
// "Main", the scene the game starts in, and other names get the next indexes as they are first
// loaded) gives an empty scene of that name. A load completes on the next frame and raises
// sceneLoaded; Single mode first destroys the objects of the other scenes (not DontDestroyOnLoad
// ones) and unloads them. New GameObjects go into the active scene. A test may build the objects a
// scene would hold in a sceneLoaded handler and move them there with MoveGameObjectToScene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal int buildIndex;
        internal bool isLoaded;
        internal readonly List<Transform> roots = new List<Transform>();
    }

    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        internal SceneData Data
        {
            get { return SceneManager.Lookup(m_Handle); }
        }

        public string name
        {
            get { SceneData d = Data; return d == null ? null : d.name; }
        }

        /// <summary>
        /// The path is built from the scene name under one fixed folder, while Unity returns the
        /// path of the scene asset wherever it lies in the project.
        /// </summary>
        public string path
        {
            get { SceneData d = Data; return d == null || d.buildIndex < 0 ? string.Empty : "Assets/Scenes/" + d.name + ".unity"; }
        }

        public int buildIndex
        {
            get { SceneData d = Data; return d == null ? -1 : d.buildIndex; }
        }

        public bool isLoaded
        {
            get { SceneData d = Data; return d != null && d.isLoaded; }
        }

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        /// <summary>
        /// An invalid or unloaded scene just gives an empty list here, while Unity throws an
        /// ArgumentException for a scene that is not loaded.
        /// </summary>
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            SceneData d = Data;
            if (d != null)
            {
                foreach (Transform t in d.roots)
                {
                    rootGameObjects.Add(t.gameObject);
                }
            }
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle == rhs.m_Handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle != rhs.m_Handle;
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, SceneData> s_scenes = new Dictionary<int, SceneData>();
        private static readonly List<SceneData> s_loaded = new List<SceneData>();
        private static readonly List<string> s_buildNames = new List<string>();
        private static SceneData s_active;
        private static SceneData s_dontDestroyOnLoad;
        private static int s_nextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Reset();
        }

        internal static void Reset()
        {
            s_scenes.Clear();
            s_loaded.Clear();
            s_buildNames.Clear();
            s_buildNames.Add("Main");
            s_dontDestroyOnLoad = null;
            s_active = NewScene("Main");
            s_loaded.Add(s_active);
        }

        private static SceneData NewScene(string name)
        {
            int index = s_buildNames.IndexOf(name);
            if (index < 0)
            {
                s_buildNames.Add(name);
                index = s_buildNames.Count - 1;
            }
            SceneData data = new SceneData { handle = ++s_nextHandle, name = name, buildIndex = index, isLoaded = true };
            s_scenes[data.handle] = data;
            return data;
        }

        internal static SceneData Lookup(int handle)
        {
            s_scenes.TryGetValue(handle, out SceneData data);
            return data;
        }

        internal static SceneData ActiveSceneData
        {
            get { return s_active; }
        }

        /// <summary>The loaded scenes and, if used, the DontDestroyOnLoad scene.</summary>
        internal static List<SceneData> AllScenes()
        {
            List<SceneData> list = new List<SceneData>(s_loaded);
            if (s_dontDestroyOnLoad != null)
            {
                list.Add(s_dontDestroyOnLoad);
            }
            return list;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.transform.root.gameObject.m_scene == null)
            {
                return;
            }
            if (s_dontDestroyOnLoad == null)
            {
                s_dontDestroyOnLoad = new SceneData { handle = ++s_nextHandle, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
                s_scenes[s_dontDestroyOnLoad.handle] = s_dontDestroyOnLoad;
            }
            Lifecycle.PlaceInScene(root, s_dontDestroyOnLoad);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_active.handle);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData data in s_loaded)
            {
                if (data.name == name)
                {
                    return new Scene(data.handle);
                }
            }
            return default(Scene);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            SceneData data = scene.Data;
            // An invalid scene or a child object only logs an error here, while Unity throws an
            // ArgumentException in these cases.
            if (go == null || data == null || go.transform.parent != null)
            {
                Debug.LogError("MoveGameObjectToScene needs a root GameObject and a valid scene.");
                return;
            }
            Lifecycle.PlaceInScene(go, data);
        }

        // ---- Loading ----

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_buildNames.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(s_buildNames[sceneBuildIndex], mode);
        }

        /// <summary>Creates the (empty) scene on the next frame and raises sceneLoaded.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_onComplete = () => CompleteLoad(sceneName, mode);
            op.Queue();
            return op;
        }

        private static void CompleteLoad(string sceneName, LoadSceneMode mode)
        {
            SceneData data = NewScene(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_loaded.ToArray())
                {
                    Unload(old);
                }
                Scene previous = new Scene(s_active.handle);
                s_loaded.Add(data);
                s_active = data;
                Time.s_levelLoadTime = Time.s_time;
                activeSceneChanged?.Invoke(previous, new Scene(data.handle));
            }
            else
            {
                s_loaded.Add(data);
            }
            sceneLoaded?.Invoke(new Scene(data.handle), mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        /// <summary>Destroys the scene's objects on the next frame and raises sceneUnloaded. The last loaded
        /// scene cannot be unloaded (null, as in Unity).</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = scene.Data;
            if (data == null || !s_loaded.Contains(data) || s_loaded.Count <= 1)
            {
                Debug.LogError("Scene to unload is invalid, not loaded or the last loaded scene.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.m_onComplete = () =>
            {
                if (!s_loaded.Contains(data))
                {
                    return;
                }
                Unload(data);
                if (data == s_active && s_loaded.Count > 0)
                {
                    s_active = s_loaded[0];
                    activeSceneChanged?.Invoke(new Scene(data.handle), new Scene(s_active.handle));
                }
            };
            op.Queue();
            return op;
        }

        private static void Unload(SceneData data)
        {
            foreach (Transform root in data.roots.ToArray())
            {
                Lifecycle.DestroyNow(root.gameObject);
            }
            data.roots.Clear();
            data.isLoaded = false;
            s_loaded.Remove(data);
            sceneUnloaded?.Invoke(new Scene(data.handle));
        }
    }
}
