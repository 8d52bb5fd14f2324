// Stand-in for UnityEngine (engine core): Debug, LogType and UnityException. Messages go to standard
// output, warnings, errors and exceptions to standard error, and every message raises
// Application.logMessageReceived so that a test can read what was logged. Drawing calls are no-ops.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log)
            {
                Console.Out.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine(string.IsNullOrEmpty(stackTrace) ? text : text + "\n" + stackTrace);
            }
            Application.RaiseLog(text, stackTrace ?? string.Empty, type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                Write(LogType.Exception, "NullReferenceException: exception is null", null);
                return;
            }
            // As in Unity, the trace shows the inner exception (e.g. one thrown inside a reflected call).
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.InnerException != null ? exception.ToString() : exception.StackTrace);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
