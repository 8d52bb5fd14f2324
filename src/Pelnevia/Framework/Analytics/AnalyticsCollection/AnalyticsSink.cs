using System.Collections.Generic;
using Pelnevia.Downhill.Analytics;
using UnityEngine;

namespace Pelnevia.Framework.Analytics.AnalyticsCollection
{
    /// <summary>
    /// An analytics backend. Parameters are staged with SetParameter and go out with the next
    /// event, after which they are cleared; an event with priority None is dropped (and clears the
    /// staged parameters too).
    /// </summary>
    public abstract class AnalyticsSink
    {
        private readonly Dictionary<ParameterNames, object> m_parameters = new Dictionary<ParameterNames, object>();

        public void SetParameter(ParameterNames parameter, object value)
        {
            m_parameters[parameter] = value;
        }

        public void SendEvent(EventNames eventName, EventPriority priority)
        {
            if (priority != EventPriority.None)
            {
                Deliver(eventName, priority, new Dictionary<ParameterNames, object>(m_parameters), null, null, 0f);
            }
            m_parameters.Clear();
        }

        public void SendPositionEvent(EventNames eventName, Vector3 position, object timestamp, float friction, EventPriority priority)
        {
            if (priority != EventPriority.None)
            {
                Deliver(eventName, priority, new Dictionary<ParameterNames, object>(m_parameters), position, timestamp, friction);
            }
            m_parameters.Clear();
        }

        /// <summary>
        /// Sends one event with its parameters; position and timestamp are null for plain events.
        /// </summary>
        protected abstract void Deliver(EventNames eventName, EventPriority priority, Dictionary<ParameterNames, object> parameters, Vector3? position, object timestamp, float friction);
    }
}
