using UnityEngine;

/// <summary>
/// Extension methods on engine types.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Returns the object's component of type T; when it has none and addIfMissing is set, adds
    /// one and returns it (otherwise null).
    /// </summary>
    public static T GetComponent<T>(this GameObject gameObject, bool addIfMissing) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null && addIfMissing)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The same for the object a component sits on.
    /// </summary>
    public static T GetComponent<T>(this Component owner, bool addIfMissing) where T : Component
    {
        return owner.gameObject.GetComponent<T>(addIfMissing);
    }
}
