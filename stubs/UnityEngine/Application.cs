// Stand-in for UnityEngine (engine core): Application, RuntimePlatform, ThreadPriority, LogCallback.
// persistentDataPath is the folder named by the environment variable DOWNHILL_DATA, else
// <temp>/downhill-data (created on demand). Quit() sets the stand-in flag QuitRequested (the host
// stops running frames), sends OnApplicationQuit and saves PlayerPrefs. OpenURL is the browser
// stand-in: it logs "OpenURL: <url>" and records the stand-in LastOpenedUrl.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static event LogCallback logMessageReceived;

        /// <summary>Stand-in only: set by Quit(); the host stops running frames when it is true.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Stand-in only: the last URL passed to OpenURL.</summary>
        public static string LastOpenedUrl { get; set; }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The desktop player of the operating system this runs on.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DOWNHILL_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "downhill-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            QuitRequested = true;
            Lifecycle.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        internal static void Reset()
        {
            QuitRequested = false;
            LastOpenedUrl = null;
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }
}
