// Stand-in for UnityEngine (engine core): Object, the base of every engine object, and HideFlags.
// An Object that was destroyed compares equal to null (==, != and the implicit bool), as in Unity.
// Instantiate makes a deep copy (see SerializedData); Destroy happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        HideAndDontSave = 61,
    }

    public class Object
    {
        private static int s_nextInstanceId;

        private readonly int m_instanceId = ++s_nextInstanceId;
        private string m_name = string.Empty;
        internal bool m_destroyed;

        public Object()
        {
        }

        public virtual string name
        {
            // This stub returns the stored name even after the object is destroyed, unlike Unity,
            // which throws a MissingReferenceException.
            get { return m_name; }
            set { m_name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
            {
                return false;
            }
            return Same(this, o);
        }

        public override string ToString()
        {
            return (m_destroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return o is null || o.m_destroyed;
        }

        private static bool Same(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Same(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Same(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Lifecycle.Instantiate(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Lifecycle.Instantiate(original, parent, true, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Lifecycle.QueueDestroy(obj, 0f);
        }

        /// <summary>Moves the object's root to the DontDestroyOnLoad scene, so single scene loads keep it.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c)
            {
                go = c.gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>()
        {
            foreach (object o in Lifecycle.FindObjects(typeof(T), false))
            {
                return (T)o;
            }
            return default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            List<T> list = new List<T>();
            foreach (object o in Lifecycle.FindObjects(typeof(T), false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }
    }
}
