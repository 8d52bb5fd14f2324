// Stand-in for UnityEngine.UI (package): BaseEventData and PointerEventData, the data passed to the
// event handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public void Use()
        {
        }

        /// <summary>The object currently selected in the event system that made this event.</summary>
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None,
    }

    /// <summary>A navigation move, sent by the input module to the selected object.</summary>
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public MoveDirection moveDir { get; set; }
    }
}
