// Stand-in only (no Unity counterpart): the host's or a test's pointer on a UI object, in place of
// Unity's input module. Each call reaches the object only when it is active in the hierarchy, and only
// its enabled components that implement the handler. PointerDown first selects the object when it
// carries an interactable Selectable (as a press does in Unity). Click is a press, a release and a
// click at one spot: Button invokes onClick, Toggle flips isOn, TMP_InputField takes focus.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class UIInput
    {
        /// <summary>Each call returns true when a handler on the object received the event.</summary>
        public static bool PointerDown(GameObject target, Vector2 position)
        {
            if (!Reachable(target))
            {
                return false;
            }
            EventSystem system = EventSystem.current;
            Selectable selectable = target.GetComponent<Selectable>();
            if (system != null && selectable != null && selectable.IsActive() && selectable.IsInteractable())
            {
                system.SetSelectedGameObject(target, Data(position));
            }
            PointerEventData eventData = Data(position);
            return EventHandlers.Execute<IPointerDownHandler>(target, h => h.OnPointerDown(eventData));
        }

        public static bool PointerUp(GameObject target, Vector2 position)
        {
            if (!Reachable(target))
            {
                return false;
            }
            PointerEventData eventData = Data(position);
            return EventHandlers.Execute<IPointerUpHandler>(target, h => h.OnPointerUp(eventData));
        }

        public static bool Click(GameObject target)
        {
            if (!Reachable(target))
            {
                return false;
            }
            bool handled = PointerDown(target, Vector2.zero);
            handled |= PointerUp(target, Vector2.zero);
            if (!Reachable(target))
            {
                return handled;
            }
            PointerEventData eventData = Data(Vector2.zero);
            return EventHandlers.Execute<IPointerClickHandler>(target, h => h.OnPointerClick(eventData)) || handled;
        }

        private static bool Reachable(GameObject target)
        {
            return target != null && target.activeInHierarchy;
        }

        private static PointerEventData Data(Vector2 position)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = position;
            return eventData;
        }
    }
}
