using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A pool of instances of one prefab, created in a given scene (so they unload with it).
/// Get hands out an instance (activated) and remembers a callback for when the pool takes
/// it back; ReturnUnkept checks every handed-out instance with a keep test and takes back the ones
/// that fail; DestroyAll destroys all instances.
/// - capacity: the number of instances the pool is meant to hold; with prewarm they are all
///   created at once.
/// - disableReturned: a taken-back instance is deactivated; otherwise it stays visible where it
///   is until it is handed out again.
/// - recycleWhenFull: when all of capacity are handed out, the oldest is taken back and handed
///   out again; otherwise the pool grows.
/// </summary>
public class PrefabPool
{
    private readonly GameObject m_prefab;
    private readonly int m_capacity;
    private readonly Scene m_scene;
    private readonly bool m_disableReturned;
    private readonly bool m_recycleWhenFull;

    private readonly List<GameObject> m_free = new List<GameObject>();
    private readonly List<GameObject> m_inUse = new List<GameObject>();
    private readonly List<Action> m_onReturned = new List<Action>();

    public PrefabPool(GameObject prefab, int capacity, Scene scene, bool prewarm, bool disableReturned, bool recycleWhenFull)
    {
        m_prefab = prefab;
        m_capacity = capacity;
        m_scene = scene;
        m_disableReturned = disableReturned;
        m_recycleWhenFull = recycleWhenFull;

        if (prewarm)
        {
            for (int i = 0; i < capacity; i++)
            {
                GameObject instance = CreateInstance();
                instance.SetActive(false);
                m_free.Add(instance);
            }
        }
    }

    /// <summary>
    /// Hands out an instance; onReturned is called when the pool takes it back.
    /// </summary>
    public GameObject Get(Action onReturned)
    {
        GameObject instance;
        if (m_free.Count > 0)
        {
            instance = m_free[m_free.Count - 1];
            m_free.RemoveAt(m_free.Count - 1);
        }
        else if (m_recycleWhenFull && m_inUse.Count >= m_capacity && m_inUse.Count > 0)
        {
            Return(0);
            instance = m_free[m_free.Count - 1];
            m_free.RemoveAt(m_free.Count - 1);
        }
        else
        {
            instance = CreateInstance();
        }

        instance.SetActive(true);
        m_inUse.Add(instance);
        m_onReturned.Add(onReturned);
        return instance;
    }

    /// <summary>
    /// Tests each handed-out instance with keep and takes back those for which it is false.
    /// Returns the number of instances tested.
    /// </summary>
    public int ReturnUnkept(Func<GameObject, bool> keep)
    {
        int tested = m_inUse.Count;
        for (int i = m_inUse.Count - 1; i >= 0; i--)
        {
            if (!keep(m_inUse[i]))
            {
                Return(i);
            }
        }
        return tested;
    }

    /// <summary>
    /// Destroys every instance of the pool, handed out or not.
    /// </summary>
    public void DestroyAll()
    {
        for (int i = 0; i < m_inUse.Count; i++)
        {
            if (m_inUse[i] != null)
            {
                UnityEngine.Object.Destroy(m_inUse[i]);
            }
        }
        for (int i = 0; i < m_free.Count; i++)
        {
            if (m_free[i] != null)
            {
                UnityEngine.Object.Destroy(m_free[i]);
            }
        }
        m_inUse.Clear();
        m_onReturned.Clear();
        m_free.Clear();
    }

    private void Return(int index)
    {
        GameObject instance = m_inUse[index];
        Action onReturned = m_onReturned[index];
        m_inUse.RemoveAt(index);
        m_onReturned.RemoveAt(index);
        if (m_disableReturned)
        {
            instance.SetActive(false);
        }
        m_free.Add(instance);
        if (onReturned != null)
        {
            onReturned();
        }
    }

    private GameObject CreateInstance()
    {
        GameObject instance = UnityEngine.Object.Instantiate(m_prefab);
        if (m_scene.IsValid() && instance.scene != m_scene)
        {
            SceneManager.MoveGameObjectToScene(instance, m_scene);
        }
        return instance;
    }
}
