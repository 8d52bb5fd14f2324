// Stand-in for UnityEngine (engine core): Component and Behaviour. A component belongs to one
// GameObject; the getters forward to it. Behaviour adds `enabled`.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject == null ? null : m_gameObject.transform; }
        }

        public override string name
        {
            // With no GameObject the name stays on the component itself; in Unity every component
            // has a GameObject, and its name is always that object's.
            get { return m_gameObject is null ? base.name : m_gameObject.name; }
            set
            {
                if (m_gameObject is null)
                {
                    base.name = value;
                }
                else
                {
                    m_gameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_gameObject.GetComponentsInChildren(includeInactive, result); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(false); }

    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                Lifecycle.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }
}
