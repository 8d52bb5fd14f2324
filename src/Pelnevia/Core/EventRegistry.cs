using System;
using System.Collections.Generic;
using Pelnevia.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Pelnevia.Core
{
    /// <summary>
    /// The registry behind EventBus: parameterless handlers per event id (the integer value of an
    /// event enum). A handler is stored once per id; delivery works on a copy of the list, skips
    /// (and drops) handlers of destroyed objects and logs a failing handler without stopping the
    /// others. Id 0 is "no event" and is never delivered.
    /// The registry sits on a hidden object that EventBus creates on first use and that is kept
    /// across scene loads; the handlers live as long as that object.
    /// </summary>
    public class EventRegistry : MonoBehaviour
    {
        private readonly Dictionary<int, List<UnityAction>> m_handlers = new Dictionary<int, List<UnityAction>>();

        public void Add(int id, UnityAction handler)
        {
            if (handler == null)
            {
                return;
            }
            List<UnityAction> handlers;
            if (!m_handlers.TryGetValue(id, out handlers))
            {
                handlers = new List<UnityAction>();
                m_handlers.Add(id, handlers);
            }
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public void Remove(int id, UnityAction handler)
        {
            List<UnityAction> handlers;
            if (handler != null && m_handlers.TryGetValue(id, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Deliver(int id)
        {
            List<UnityAction> handlers;
            if (id == 0 || !m_handlers.TryGetValue(id, out handlers) || handlers.Count == 0)
            {
                return;
            }

            UnityAction[] snapshot = handlers.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                UnityAction handler = snapshot[i];
                if (PersistentHost.IsDestroyedTarget(handler))
                {
                    handlers.Remove(handler);
                    continue;
                }
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
