// Stand-in for UnityEngine.Networking: UnityWebRequest, UnityWebRequestAsyncOperation,
// DownloadHandler, DownloadHandlerBuffer, UploadHandler, UploadHandlerRaw. A sent request is
// answered on the next frame by the server stand-ins: Servers.ServerDirectory.Handle routes it by
// the URL's host (a host no server claims gives a connection error). As in Unity,
// Post(url, string) URL-encodes the string as form data; Post(url, string, contentType) sends
// it as it is.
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

        public float progress => 1f;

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

        public bool isDone { get; private set; }

        public byte[] data => m_data;

        public string text => m_data != null ? Encoding.UTF8.GetString(m_data) : null;

        internal virtual void Receive(byte[] body)
        {
            m_data = body;
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler != null ? www.downloadHandler.text : null;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        private readonly Dictionary<string, string> m_requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private UnityWebRequestAsyncOperation m_operation;

        public UnityWebRequest() : this(null, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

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
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public bool isModifiable => m_operation == null;
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            m_requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            return m_requestHeaders.TryGetValue(name, out string value) ? value : null;
        }

        public string GetResponseHeader(string name)
        {
            return m_responseHeaders.TryGetValue(name, out string value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return isDone ? new Dictionary<string, string>(m_responseHeaders) : null;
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
            m_operation = new UnityWebRequestAsyncOperation(this);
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
                downloadedBytes = (ulong)body.Length;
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

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        /// <summary>Sends <paramref name="postData"/> URL-encoded, as form data.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? ""));
            return WithBody(uri, kHttpVerbPOST, bytes, "application/x-www-form-urlencoded");
        }

        /// <summary>Sends <paramref name="postData"/> as it is, with the given content type.</summary>
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return WithBody(uri, kHttpVerbPOST, Encoding.UTF8.GetBytes(postData ?? ""), contentType);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return WithBody(uri, kHttpVerbPOST, formData.data, formData.ContentType);
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (KeyValuePair<string, string> field in formFields)
            {
                form.AddField(field.Key, field.Value);
            }
            return Post(uri, form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return WithBody(uri, kHttpVerbPUT, bodyData, "application/octet-stream");
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        private static UnityWebRequest WithBody(string uri, string method, byte[] body, string contentType)
        {
            var upload = new UploadHandlerRaw(body) { contentType = contentType };
            return new UnityWebRequest(uri, method, new DownloadHandlerBuffer(), upload);
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " "));
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }
}
