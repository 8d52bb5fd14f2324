using System;
using UnityEngine;

namespace Pelnevia.Utils
{
    /// <summary>
    /// Helpers for the hidden objects behind the game's static services (game clock, tweens): such
    /// an object is created on first use, hidden and kept across scene loads.
    /// </summary>
    public static class PersistentHost
    {
        /// <summary>
        /// A new hidden object with the given name that survives scene loads, carrying a new
        /// component T.
        /// </summary>
        public static T Create<T>(string name) where T : Component
        {
            GameObject hostObject = new GameObject(name);
            hostObject.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(hostObject);
            return hostObject.AddComponent<T>();
        }

        /// <summary>
        /// True when the delegate belongs to an engine object that has been destroyed, so it must
        /// no longer be called.
        /// </summary>
        public static bool IsDestroyedTarget(Delegate callback)
        {
            UnityEngine.Object owner = callback.Target as UnityEngine.Object;
            return !ReferenceEquals(owner, null) && owner == null;
        }
    }
}
