// Stand-in for the network (servers side): routes each HTTP request made through
// UnityEngine.Networking.UnityWebRequest to the stand-in server of the URL's host; a host no
// server claims cannot be reached.
using System;
using System.Collections.Generic;
using System.Text;

namespace Servers
{
    public static class ServerDirectory
    {
        public const string ConnectionError = "Cannot connect to destination host";

        /// <summary>
        /// Answers one request: returns the response body; responseCode is the HTTP status, or 0
        /// with error set when no server answers. For an HTTP error status, error holds the status
        /// line, as UnityWebRequest reports it.
        /// </summary>
        public static byte[] Handle(string method, string url, byte[] body, IDictionary<string, string> headers, out long responseCode, out string error)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                responseCode = 0;
                error = "Malformed URL";
                return new byte[0];
            }

            method = string.IsNullOrEmpty(method) ? "GET" : method.ToUpperInvariant();
            body = body ?? new byte[0];
            byte[] answer;
            int code;
            try
            {
                switch (uri.Host.ToLowerInvariant())
                {
                    case SocialServer.Host:
                        answer = SocialServer.Handle(method, uri, body, out code);
                        break;
                    case FeedbackServer.Host:
                        answer = FeedbackServer.Handle(method, uri, body, out code);
                        break;
                    case NewsServer.Host:
                        answer = NewsServer.Handle(method, uri, out code);
                        break;
                    case AnalyticsServer.Host:
                        answer = AnalyticsServer.Handle(method, uri, body, out code);
                        break;
                    default:
                        responseCode = 0;
                        error = ConnectionError;
                        return new byte[0];
                }
            }
            catch (Exception e)
            {
                code = 500;
                answer = Encoding.UTF8.GetBytes(e.Message);
            }

            responseCode = code;
            error = code >= 400 ? "HTTP/1.1 " + code + " " + ReasonPhrase(code) : null;
            return answer ?? new byte[0];
        }

        private static string ReasonPhrase(int code)
        {
            switch (code)
            {
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                default: return "Internal Server Error";
            }
        }
    }
}
