// Stand-in for the news text server (host "news.example"): serves news.txt from the data folder
// (Application.persistentDataPath) at /news.txt; 404 when the file is absent.
using System;
using System.IO;
using System.Text;

namespace Servers
{
    public static class NewsServer
    {
        public const string Host = "news.example";
        public const string FileName = "news.txt";

        public static byte[] Handle(string method, Uri uri, out int code)
        {
            if (method != "GET")
            {
                code = 405;
                return Encoding.UTF8.GetBytes("Method Not Allowed");
            }
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, FileName);
            if (uri.AbsolutePath.TrimStart('/') != FileName || !File.Exists(path))
            {
                code = 404;
                return Encoding.UTF8.GetBytes("Not Found");
            }
            code = 200;
            return File.ReadAllBytes(path);
        }
    }
}
