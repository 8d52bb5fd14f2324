// Stand-in for UnityEngine.UI (package): EventTrigger, only its nested Entry (a serializable holder of
// a UnityEvent<BaseEventData> callback) and TriggerEvent, which src keeps as serialized fields.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
