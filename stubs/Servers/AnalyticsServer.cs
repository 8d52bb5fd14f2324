// Stand-in for the analytics service (host "analytics.example"): each event posted to /collect
// is appended as one line (UTC time, then the posted form) to analytics.log in the data folder
// (Application.persistentDataPath).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Servers
{
    public static class AnalyticsServer
    {
        public const string Host = "analytics.example";
        public const string LogFileName = "analytics.log";

        public static byte[] Handle(string method, Uri uri, byte[] body, out int code)
        {
            if (uri.AbsolutePath != "/collect")
            {
                code = 404;
                return Encoding.UTF8.GetBytes("Not Found");
            }
            if (method != "POST")
            {
                code = 405;
                return Encoding.UTF8.GetBytes("Method Not Allowed");
            }
            string line = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) + " " + Encoding.UTF8.GetString(body).Replace("\r", " ").Replace("\n", " ");
            string folder = UnityEngine.Application.persistentDataPath;
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, LogFileName), line + "\n");
            code = 200;
            return Encoding.UTF8.GetBytes("ok");
        }
    }
}
