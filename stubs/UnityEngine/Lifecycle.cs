// Stand-in for UnityEngine (engine core), internal part: the object lifecycle behind GameObject,
// Component and Object — activation (Awake/OnEnable/OnDisable), Start, Update/LateUpdate/FixedUpdate,
// Destroy, Instantiate, SendMessage and the reflection lookup of messages (Messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();

        // ---- Scenes and hierarchy ----

        /// <summary>Makes a parentless object a root of the scene (null = outside any scene) and activates it.</summary>
        internal static void PlaceInScene(GameObject go, SceneData scene)
        {
            Transform t = go.transform;
            if (go.m_scene != null)
            {
                go.m_scene.roots.Remove(t);
            }
            go.m_scene = scene;
            if (scene != null)
            {
                scene.roots.Add(t);
            }
            UpdateActivation(go);
        }

        internal static List<Transform> RootList(Transform t)
        {
            GameObject go = t.m_gameObject;
            return t.m_Parent == null && go.m_scene != null ? go.m_scene.roots : null;
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(t.m_Parent, p))
            {
                return;
            }
            if (p != null && p.IsChildOf(t))
            {
                Debug.LogError("Cannot make '" + t.name + "' a child of its own descendant '" + p.name + "'.");
                return;
            }
            Vector3 wp = t.position;
            Quaternion wr = t.rotation;
            Vector3 ws = t.lossyScale;
            Attach(t, p);
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                t.m_LocalScale = new Vector3(ps.x == 0f ? 0f : ws.x / ps.x, ps.y == 0f ? 0f : ws.y / ps.y, ps.z == 0f ? 0f : ws.z / ps.z);
            }
            UpdateActivation(t.m_gameObject);
        }

        /// <summary>Moves t under p (or to the root of its scene when p is null) without any message.</summary>
        internal static void Attach(Transform t, Transform p)
        {
            GameObject go = t.m_gameObject;
            SceneData scene = t.root.m_gameObject.m_scene;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else if (go.m_scene != null)
            {
                go.m_scene.roots.Remove(t);
            }
            t.m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(t);
                go.m_scene = null;
            }
            else
            {
                go.m_scene = scene;
                if (scene != null)
                {
                    scene.roots.Add(t);
                }
            }
        }

        /// <summary>Every object of the loaded scenes (DontDestroyOnLoad included), roots first, depth first.</summary>
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (SceneData scene in SceneManager.AllScenes())
            {
                foreach (Transform root in scene.roots.ToArray())
                {
                    foreach (GameObject go in Descendants(root))
                    {
                        yield return go;
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Descendants(Transform t)
        {
            yield return t.m_gameObject;
            foreach (Transform child in t.m_Children.ToArray())
            {
                foreach (GameObject go in Descendants(child))
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in AllSceneObjects())
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- Activation ----

        /// <summary>Brings the components of go and its children in line with go's activeInHierarchy.</summary>
        internal static void UpdateActivation(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active == go.m_activeState)
            {
                return;
            }
            go.m_activeState = active;
            foreach (Component c in go.m_components.ToArray())
            {
                if (go.m_activeState != active)
                {
                    return;
                }
                RefreshComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                UpdateActivation(child.m_gameObject);
            }
        }

        /// <summary>Calls Awake, OnEnable or OnDisable as the component's state requires.</summary>
        internal static void RefreshComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_destroyed || mb.m_gameObject == null)
            {
                return;
            }
            GameObject go = mb.m_gameObject;
            bool goActive = go.activeInHierarchy;
            if (goActive && !mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Call(mb, "Awake");
                if (mb.m_destroyed || go.activeInHierarchy != goActive)
                {
                    return;
                }
            }
            bool want = goActive && mb.m_enabled;
            if (want && !mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = true;
                if (!mb.m_registered)
                {
                    mb.m_registered = true;
                    s_behaviours.Add(mb);
                }
                if (!mb.m_started && !mb.m_startQueued)
                {
                    mb.m_startQueued = true;
                    s_pendingStart.Add(mb);
                }
                Messages.Call(mb, "OnEnable");
            }
            else if (!want && mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
            if (!goActive && mb.m_coroutines.Count > 0)
            {
                mb.StopAllCoroutines();
            }
        }

        // ---- Components ----

        internal static Component AddComponent(GameObject go, Type type, bool addRequired)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (go.m_destroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform))
                {
                    return ReplaceTransform(go);
                }
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            }
            Type single = DisallowingType(type);
            if (single != null && go.GetComponent(single) != null)
            {
                Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                return null;
            }
            if (addRequired)
            {
                AddRequired(go, type);
            }
            Component c = Attach(go, type);
            RefreshComponent(c);
            return c;
        }

        /// <summary>Creates the component and attaches it, with no message and no required components.</summary>
        internal static Component Attach(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) && !(go.transform is RectTransform) ? ReplaceTransform(go) : go.transform;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        internal static void AddRequired(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t, true);
                    }
                }
            }
        }

        private static Type DisallowingType(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.IsDefined(typeof(DisallowMultipleComponent), false))
                {
                    return t;
                }
            }
            return null;
        }

        private static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            List<Transform> siblings = old.m_Parent != null ? old.m_Parent.m_Children : RootList(old);
            if (siblings != null)
            {
                int index = siblings.IndexOf(old);
                if (index >= 0)
                {
                    siblings[index] = rt;
                }
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_destroyed = true;
            go.m_components[0] = rt;
            return rt;
        }

        // ---- Frame phases ----

        internal static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_startQueued = false;
                    if (mb.m_started || mb.m_destroyed || !mb.m_onEnableCalled)
                    {
                        continue;
                    }
                    mb.m_started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        private static void Bind(MonoBehaviour mb)
        {
            mb.m_delegatesBound = true;
            mb.m_update = Messages.BindAction(mb, "Update");
            mb.m_lateUpdate = Messages.BindAction(mb, "LateUpdate");
            mb.m_fixedUpdate = Messages.BindAction(mb, "FixedUpdate");
        }

        private enum Tick { Fixed, Update, Late }

        private static void Run(Tick tick)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started || !mb.m_onEnableCalled || mb.m_destroyed)
                {
                    continue;
                }
                if (!mb.m_delegatesBound)
                {
                    Bind(mb);
                }
                Action a = tick == Tick.Fixed ? mb.m_fixedUpdate : tick == Tick.Update ? mb.m_update : mb.m_lateUpdate;
                if (a == null)
                {
                    continue;
                }
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, mb);
                }
            }
        }

        internal static void RunFixedUpdate() { Run(Tick.Fixed); }
        internal static void RunUpdate() { Run(Tick.Update); }
        internal static void RunLateUpdate() { Run(Tick.Late); }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.m_gameObject != null && mb.m_gameObject.activeInHierarchy)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.m_destroyed)
            {
                return;
            }
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
        }

        internal static void ProcessDestroyQueue()
        {
            KeyValuePair<Object, double>[] entries = s_destroyQueue.ToArray();
            foreach (KeyValuePair<Object, double> entry in entries)
            {
                if (entry.Value <= Time.s_time + 1e-9)
                {
                    s_destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Messages.Call(obj, "OnDisable");
                    Messages.Call(obj, "OnDestroy");
                }
                obj.m_destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            Disable(go);
            CallOnDestroy(go);
            if (go.m_destroyed)
            {
                return;
            }
            Transform t = go.transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else if (go.m_scene != null)
            {
                go.m_scene.roots.Remove(t);
            }
            MarkDestroyed(go);
        }

        private static void Disable(GameObject go)
        {
            go.m_activeState = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_onEnableCalled)
                    {
                        mb.m_onEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Disable(child.m_gameObject);
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                {
                    mb.m_awoken = false;
                    Messages.Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.m_gameObject);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_onEnableCalled)
                {
                    mb.m_onEnableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                if (mb.m_awoken)
                {
                    mb.m_awoken = false;
                    Messages.Call(mb, "OnDestroy");
                }
            }
            if (c.m_gameObject != null)
            {
                c.m_gameObject.m_components.Remove(c);
            }
            c.m_destroyed = true;
        }

        /// <summary>Forgets every object (Reset): scene objects get OnDisable and OnDestroy first.</summary>
        internal static void Clear()
        {
            foreach (SceneData scene in SceneManager.AllScenes())
            {
                foreach (Transform root in scene.roots.ToArray())
                {
                    DestroyNow(root.m_gameObject);
                }
            }
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_destroyQueue.Clear();
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool keepLocal, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
            if (source == null)
            {
                return CopyAsset(original, map);
            }
            Transform st = source.transform;
            GameObject clone = CloneTree(st, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component)
                {
                    SerializedData.CopyFields(pair.Key, pair.Value, map);
                }
            }
            Transform ct = clone.transform;
            if (parent == null)
            {
                ct.m_LocalPosition = st.position;
                ct.m_LocalRotation = st.rotation;
            }
            else
            {
                Attach(ct, parent);
                if (!keepLocal)
                {
                    ct.position = st.position;
                    ct.rotation = st.rotation;
                }
            }
            if (hasPose)
            {
                ct.position = position;
                ct.rotation = rotation;
            }
            if (parent == null)
            {
                PlaceInScene(clone, SceneManager.ActiveSceneData);
            }
            else
            {
                UpdateActivation(clone);
            }
            return map[original];
        }

        private static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            GameObject sgo = src.m_gameObject;
            GameObject dgo = new GameObject(sgo.name, (SceneData)null);
            dgo.m_activeSelf = sgo.m_activeSelf;
            dgo.tag = sgo.tag;
            dgo.layer = sgo.layer;
            dgo.isStatic = sgo.isStatic;
            dgo.hideFlags = sgo.hideFlags;
            map[sgo] = dgo;
            foreach (Component c in sgo.m_components)
            {
                Component dc = Attach(dgo, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)dc).m_enabled = b.m_enabled;
                }
                dc.hideFlags = c.hideFlags;
                map[c] = dc;
            }
            foreach (Transform child in src.m_Children)
            {
                GameObject childClone = CloneTree(child, map);
                Attach(childClone.transform, dgo.transform);
            }
            return dgo;
        }

        /// <summary>Copies a non-GameObject object (ScriptableObject, material, ...): a copy constructor if the
        /// type has one, otherwise a new instance with the serialized fields copied.</summary>
        private static Object CopyAsset(Object original, Dictionary<Object, Object> map)
        {
            Type type = original.GetType();
            ConstructorInfo copyCtor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { type }, null);
            Object copy;
            if (copyCtor != null && !(original is ScriptableObject))
            {
                copy = (Object)copyCtor.Invoke(new object[] { original });
            }
            else
            {
                copy = (Object)SerializedData.NewInstance(type);
                map[original] = copy;
                SerializedData.CopyFields(original, copy, map);
            }
            copy.name = original.name + "(Clone)";
            copy.hideFlags = original.hideFlags;
            if (copy is ScriptableObject)
            {
                Messages.Call(copy, "Awake");
                Messages.Call(copy, "OnEnable");
            }
            return copy;
        }

        // ---- SendMessage ----

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            bool received = false;
            // Components are called whatever the object's activation, unlike Unity, which sends no
            // message to an inactive object.
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed)
                {
                    continue;
                }
                MethodInfo m = Messages.Find(mb.GetType(), methodName, value == null ? 0 : 1);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    if (value != null && !ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        continue;
                    }
                    args = new object[] { value };
                }
                received = true;
                Messages.Invoke(mb, m, args);
            }
            return received;
        }
    }

    /// <summary>Finds message methods by name, as Unity does: any visibility, declared in the component's
    /// own classes (not in the engine's base classes).</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>The method of that name taking no parameter or one; preferredParams picks between both.</summary>
        internal static MethodInfo Find(Type type, string name, int preferredParams)
        {
            var key = (type, name, preferredParams);
            if (s_cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            MethodInfo other = null;
            for (Type t = type; t != null && !IsEngineBase(t) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == preferredParams)
                    {
                        found = m;
                        break;
                    }
                    if (count <= 1 && other == null)
                    {
                        other = m;
                    }
                }
            }
            found = found ?? other;
            s_cache[key] = found;
            return found;
        }

        private static MethodInfo FindNoArgs(Type type, string name)
        {
            MethodInfo m = Find(type, name, 0);
            return m != null && m.GetParameters().Length == 0 ? m : null;
        }

        internal static Action BindAction(Object target, string name)
        {
            MethodInfo m = FindNoArgs(target.GetType(), name);
            if (m == null || m.ReturnType != typeof(void))
            {
                return null;
            }
            return (Action)Delegate.CreateDelegate(typeof(Action), target, m);
        }

        /// <summary>Calls the parameterless message if the object has it; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(Object target, string name)
        {
            MethodInfo m = FindNoArgs(target.GetType(), name);
            if (m != null)
            {
                Invoke(target, m, null);
            }
        }

        internal static void Invoke(Object target, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                Coroutines.Start(mb, routine, m.Name);
            }
        }
    }
}
