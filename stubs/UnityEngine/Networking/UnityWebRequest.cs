// Stand-in for UnityEngine.Networking: UnityWebRequest, UnityWebRequestAsyncOperation,
// DownloadHandler, DownloadHandlerBuffer, UploadHandler, UploadHandlerRaw. A sent request is
// answered on the next frame by the server stand-ins: Servers.ServerDirectory.Handle routes it by
// the URL's host (a host no server claims gives a connection error).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        protected byte[] m_data = new byte[0];

        public byte[] data => m_data;

        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_data = data ?? new byte[0];
        }
    }

    public class DownloadHandler : IDisposable
    {
        private byte[] m_data;

        /// <summary>
        /// Text is always decoded as UTF-8. Unity's DownloadHandler takes the encoding from a
        /// charset in the response's Content-Type header and falls back to UTF-8 only when there is
        /// none.
        /// </summary>
        public string text => m_data != null ? Encoding.UTF8.GetString(m_data) : null;

        internal virtual void Receive(byte[] body)
        {
            m_data = body;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3
        }

        private readonly Dictionary<string, string> m_requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private UnityWebRequestAsyncOperation m_operation;

        public UnityWebRequest(string url, string method) : this(url, method, null, null)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
            result = Result.InProgress;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;

        public void SetRequestHeader(string name, string value)
        {
            m_requestHeaders[name] = value;
        }

        /// <summary>Sends the request; the answer arrives on the next frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent.");
            }
            // The engine core's pending-operation queue completes the operation on the next frame,
            // calling Answer just before it reports done.
            m_operation = new UnityWebRequestAsyncOperation();
            m_operation.m_onComplete = Answer;
            m_operation.Queue();
            return m_operation;
        }

        /// <summary>The older name of SendWebRequest.</summary>
        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (m_operation != null && !isDone)
            {
                m_operation.m_onComplete = null;
                Finish(0, "Request aborted", null);
                m_operation.Complete();
            }
        }

        /// <summary>
        /// This Dispose only aborts a request that is still in flight. By default, Unity's Dispose
        /// also disposes the download and upload handlers, as disposeDownloadHandlerOnDispose and
        /// disposeUploadHandlerOnDispose are true.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }

        private void Answer()
        {
            var headers = new Dictionary<string, string>(m_requestHeaders, StringComparer.OrdinalIgnoreCase);
            if (uploadHandler != null && !string.IsNullOrEmpty(uploadHandler.contentType) && !headers.ContainsKey("Content-Type"))
            {
                headers["Content-Type"] = uploadHandler.contentType;
            }
            byte[] body = Servers.ServerDirectory.Handle(method, url, uploadHandler?.data, headers, out long code, out string serverError);
            Finish(code, serverError, body);
        }

        private void Finish(long code, string serverError, byte[] body)
        {
            responseCode = code;
            if (code == 0)
            {
                result = Result.ConnectionError;
                error = string.IsNullOrEmpty(serverError) ? Servers.ServerDirectory.ConnectionError : serverError;
            }
            else
            {
                result = code >= 400 ? Result.ProtocolError : Result.Success;
                error = code >= 400 ? serverError ?? "HTTP/1.1 " + code : null;
                body = body ?? new byte[0];
                m_responseHeaders["Content-Length"] = body.Length.ToString();
                downloadHandler?.Receive(body);
            }
            isDone = true;
        }

        // ---- factories -------------------------------------------------------------------------

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }
}
