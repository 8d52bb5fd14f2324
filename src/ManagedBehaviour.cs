/*
 * Adds a singleton component to a game object, then registers it before initializing it, so
 * Initialize runs with Instance already set.
 */
using UnityEngine;

public abstract class ManagedBehaviour : MonoBehaviour
{
    protected abstract void Initialize();
    protected abstract void Register();

    public static void AddSingleton<T>(GameObject target)
        where T : Singleton<T>
    {
        ManagedBehaviour managedBehaviour = (ManagedBehaviour)target.AddComponent<T>();
        managedBehaviour.Register();
        managedBehaviour.Initialize();
    }
}
