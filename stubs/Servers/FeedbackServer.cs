// Stand-in for the feedback server (host "feedback.example"): a report posted as a form to
// /feedbackAPI/report.php is stored as feedback/report-<n>.txt in the data folder
// (Application.persistentDataPath), one "field: value" line per form field, with its screenshot
// (Base64 PNG) as feedback/report-<n>.png; the answer is {"success":true,"report":n}. A GET of
// the same path answers 200, which tells the game the server is reachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Servers
{
    public static class FeedbackServer
    {
        public const string Host = "feedback.example";
        public const string ReportPath = "/feedbackAPI/report.php";

        public static byte[] Handle(string method, Uri uri, byte[] body, out int code)
        {
            if (uri.AbsolutePath != ReportPath)
            {
                code = 404;
                return Encoding.UTF8.GetBytes("Not Found");
            }
            if (method == "GET")
            {
                code = 200;
                return Encoding.UTF8.GetBytes("{\"ready\":true}");
            }
            if (method != "POST")
            {
                code = 405;
                return Encoding.UTF8.GetBytes("Method Not Allowed");
            }

            List<KeyValuePair<string, string>> fields = ParseForm(Encoding.UTF8.GetString(body));
            string folder = Path.Combine(UnityEngine.Application.persistentDataPath, "feedback");
            Directory.CreateDirectory(folder);
            int number = 1;
            while (File.Exists(Path.Combine(folder, "report-" + number + ".txt")))
            {
                number++;
            }

            var text = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
            {
                if (field.Key == "screenshot")
                {
                    if (field.Value.Length > 0)
                    {
                        File.WriteAllBytes(Path.Combine(folder, "report-" + number + ".png"), Convert.FromBase64String(field.Value));
                    }
                    continue;
                }
                text.Append(field.Key).Append(": ").Append(field.Value.Replace("\n", "\n  ")).Append('\n');
            }
            File.WriteAllText(Path.Combine(folder, "report-" + number + ".txt"), text.ToString());

            code = 200;
            return Encoding.UTF8.GetBytes("{\"success\":true,\"report\":" + number + "}");
        }

        private static List<KeyValuePair<string, string>> ParseForm(string form)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (string pair in form.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int separator = pair.IndexOf('=');
                string key = separator < 0 ? pair : pair.Substring(0, separator);
                string value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                fields.Add(new KeyValuePair<string, string>(Decode(key), Decode(value)));
            }
            return fields;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
