/*
 * Once Initialize sets the server address, a coroutine polls it with GET at a fixed real-time
 * interval for as long as the component runs, and Submit posts reports with the same form
 * encoding. Both paths count running requests around each send, so IsBusy is true while any is in
 * flight, and both update the online flag from the response code. ConnectionChanged fires only on
 * a change of state, but UploadStateChanged fires on every start and end of a request. Initialize
 * must come before Submit, as m_url is null until then.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Pelnevia.Framework.Feedback
{
    /// <summary>
    /// Talks to the feedback server: checks now and then whether it answers (online), and posts
    /// reports as forms. Raises FeedbackEvent.ConnectionChanged when the online state changes and
    /// FeedbackEvent.UploadStateChanged when a check or an upload starts or ends (busy).
    /// </summary>
    public class FeedbackService : MonoBehaviour
    {
        /// <summary>
        /// Seconds of real time between the end of one check and the start of the next, so a time
        /// scale of 0 does not halt polling.
        /// </summary>
        [SerializeField]
        private float m_connectionCheckInterval = 30f;

        private string m_url;
        private bool m_isOnline;
        /// <summary>
        /// Each SetRequestRunning(true) is matched by a false once its request ends.
        /// </summary>
        private int m_runningRequests;

        public void Initialize(string url)
        {
            m_url = url;
            StartCoroutine(CheckConnectionRoutine());
        }

        public bool IsOnline()
        {
            return m_isOnline;
        }

        public bool IsBusy()
        {
            return m_runningRequests > 0;
        }

        /// <summary>
        /// Posts a report; onDone gets true when the server accepted it. The screenshot is
        /// optional (null) and sent as a Base64 PNG.
        /// </summary>
        public void Submit(FeedbackCategory category, string description, string userId, string name, string email, string systemInfo, Texture2D screenshot, Action<bool> onDone)
        {
            var form = new StringBuilder();
            AppendField(form, "category", category.ToString());
            AppendField(form, "description", description);
            AppendField(form, "userId", userId);
            AppendField(form, "name", name);
            AppendField(form, "email", email);
            AppendField(form, "version", BuildInfo.GetVersion());
            // The UTC send time in round-trip ISO 8601 form.
            AppendField(form, "date", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            AppendField(form, "systemInfo", systemInfo);
            if (screenshot != null)
            {
                // The Base64 text is percent-encoded again, so its '+', '/' and '=' each grow to
                // three characters.
                AppendField(form, "screenshot", Convert.ToBase64String(screenshot.EncodeToPNG()));
            }
            // The body is built now, so the report content is fixed before the coroutine starts.
            StartCoroutine(SubmitRoutine(Encoding.UTF8.GetBytes(form.ToString()), onDone));
        }

        private IEnumerator SubmitRoutine(byte[] body, Action<bool> onDone)
        {
            var request = new UnityWebRequest(m_url, "POST");
            request.uploadHandler = new UploadHandlerRaw(body);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            SetRequestRunning(true);
            yield return request.SendWebRequest();
            SetOnline(request.responseCode != 0);
            // Only 200 counts as accepted; a 201 leaves the server online but calls onDone(false).
            bool success = request.responseCode == 200;
            request.Dispose();
            // The count drops before onDone runs, so a callback that checks IsBusy sees this
            // request as finished.
            SetRequestRunning(false);
            if (onDone != null)
            {
                onDone(success);
            }
        }

        private IEnumerator CheckConnectionRoutine()
        {
            while (true)
            {
                UnityWebRequest request = UnityWebRequest.Get(m_url);
                SetRequestRunning(true);
                yield return request.SendWebRequest();
                // Any HTTP answer means the server is reachable; code 0 means no connection.
                SetOnline(request.responseCode != 0);
                request.Dispose();
                SetRequestRunning(false);
                // The wait starts after the check completes, so a slow answer lengthens the cycle.
                yield return new WaitForSecondsRealtime(m_connectionCheckInterval);
            }
        }

        private void SetOnline(bool online)
        {
            if (m_isOnline != online)
            {
                m_isOnline = online;
                // m_isOnline starts false, so a failing first check raises nothing.
                EventBus.Trigger(FeedbackEvent.ConnectionChanged);
            }
        }

        private void SetRequestRunning(bool started)
        {
            m_runningRequests += started ? 1 : -1;
            // Raised on every change of the count, even from 1 to 2, where IsBusy stays true.
            EventBus.Trigger(FeedbackEvent.UploadStateChanged);
        }

        private static void AppendField(StringBuilder form, string key, string value)
        {
            if (form.Length > 0)
            {
                form.Append('&');
            }
            form.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
        }
    }
}
