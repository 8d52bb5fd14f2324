/*
 * Turns each delivered analytics event into a URL-encoded form body and posts it with
 * UnityWebRequest without waiting for the answer. The base class hands Deliver its own copy of the
 * staged parameters. Fields go out as event, priority and session, then one field per parameter
 * keyed by its enum name, then the position fields for path samples. The enabled flag and session
 * id are read once at construction, so a later change to the configuration does not affect a sink
 * that already exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Pelnevia.Downhill.Analytics;
using UnityEngine;
using UnityEngine.Networking;

namespace Pelnevia.Framework.Analytics.AnalyticsCollection
{
    /// <summary>
    /// The game's analytics sink (GameAnalytics): posts each event as a form to the analytics
    /// service, with a session id that is new on every start. Sends only when gameAnalyticsEnabled
    /// is set in the game configuration.
    /// </summary>
    public class DefaultAnalyticsSink : AnalyticsSink
    {
        public const string CollectUrl = "http://analytics.example/collect";

        private readonly bool m_enabled;
        private readonly string m_sessionId;

        public DefaultAnalyticsSink()
        {
            m_enabled = Pelnevia.Downhill.Config.GameConfig.ActiveConfig.gameAnalyticsEnabled;
            // The "N" format gives 32 hex digits without hyphens.
            m_sessionId = Guid.NewGuid().ToString("N");
        }

        protected override void Deliver(EventNames eventName, EventPriority priority, Dictionary<ParameterNames, object> parameters, Vector3? position, object timestamp, float friction)
        {
            // When disabled, nothing is logged or sent.
            if (!m_enabled)
            {
                return;
            }

            var form = new StringBuilder();
            AppendField(form, "event", eventName.ToString());
            AppendField(form, "priority", priority.ToString());
            AppendField(form, "session", m_sessionId);
            foreach (KeyValuePair<ParameterNames, object> parameter in parameters)
            {
                // Keys are enum names such as TrackName; ToText turns a null value into an empty
                // field.
                AppendField(form, parameter.Key.ToString(), ToText(parameter.Value));
            }
            // Only SendPositionEvent passes a position; the timestamp object is written as its
            // invariant-culture text.
            if (position.HasValue)
            {
                AppendField(form, "x", ToText(position.Value.x));
                AppendField(form, "y", ToText(position.Value.y));
                AppendField(form, "z", ToText(position.Value.z));
                AppendField(form, "timestamp", ToText(timestamp));
                AppendField(form, "friction", ToText(friction));
            }

            if (!position.HasValue)
            {
                // Path samples are many; the other events are logged as they are sent.
                object name;
                // TryGetValue leaves name null when no EventName parameter is staged, and ToText
                // then logs an empty string.
                parameters.TryGetValue(ParameterNames.EventName, out name);
                Logger.Log(LogLevel.Analytics, "Analytics event {0} {1}", eventName, ToText(name));
            }

            var request = new UnityWebRequest(CollectUrl, "POST");
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(form.ToString()));
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            // Deliver returns at once; the callback logs the outcome and disposes the request in
            // every case.
            request.SendWebRequest().completed += (op) =>
            {
                // Any code other than 200 warns, including 0 when no connection was made; the
                // error text is preferred over the code.
                if (request.responseCode != 200)
                {
                    Logger.LogWarning("Analytics event " + eventName + " not delivered: " + (string.IsNullOrEmpty(request.error) ? request.responseCode.ToString() : request.error));
                }
                request.Dispose();
            };
        }

        /// <summary>
        /// Joins pairs with '&amp;' after the first and percent-encodes both parts, so key "event"
        /// and value "UiEvent" after an existing field append "&amp;event=UiEvent".
        /// </summary>
        private static void AppendField(StringBuilder form, string key, string value)
        {
            if (form.Length > 0)
            {
                form.Append('&');
            }
            form.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
        }

        private static string ToText(object value)
        {
            // The invariant culture keeps a dot as the decimal mark, so 1.5f becomes "1.5" on
            // every locale.
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
