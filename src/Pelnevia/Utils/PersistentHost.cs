using System;
using System.Reflection;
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
        /// no longer be called. A lambda using its object's members belongs to that object, which
        /// its closure holds in the field "<>4__this".
        /// </summary>
        public static bool IsDestroyedTarget(Delegate callback)
        {
            object target = callback.Target;
            FieldInfo self = target == null ? null : target.GetType().GetField("<>4__this");
            UnityEngine.Object owner = (self != null ? self.GetValue(target) : target) as UnityEngine.Object;
            return !ReferenceEquals(owner, null) && owner == null;
        }
    }
}
