// Stand-in for UnityEngine.UI (package): EventSystem. Keeps the enabled event systems (the first one is
// `current`) and the selected object; selecting sends OnDeselect/OnSelect to the handlers on the old and
// new objects. Pointer and navigation input are not processed here: UI clicks go through the stand-in
// call UnityEngine.UI.UIInput.Click, moves and submits through the input module on its object
// (Rewired's RewiredStandaloneInputModule).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        static EventSystem()
        {
            EngineLoop.OnReset += () => s_Systems.Clear();
        }

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        /// <summary>The first enabled event system, or null when none is enabled.</summary>
        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        /// <summary>True while a selection change is being sent (Selectable.Select then does nothing).</summary>
        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (ReferenceEquals(selected, m_CurrentSelected))
            {
                return;
            }

            m_SelectionGuard = true;
            try
            {
                GameObject previous = m_CurrentSelected;
                EventHandlers.Execute<IDeselectHandler>(previous, h => h.OnDeselect(pointer));
                m_CurrentSelected = selected;
                EventHandlers.Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }
    }

    /// <summary>
    /// Sends an event to every component of an object that implements the handler interface and is
    /// active and enabled (the way Unity's ExecuteEvents does). Returns true when any handler ran.
    /// </summary>
    internal static class EventHandlers
    {
        internal static bool Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }

            bool handled = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler == null)
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                call(handler);
                handled = true;
            }
            return handled;
        }
    }
}
