namespace Pelnevia.Reporting
{
    /// <summary>
    /// How serious a log message is; decides whether it is written as a log, a warning or an
    /// error.
    /// </summary>
    public enum LogSeverity
    {
        Log,
        Warning,
        Error,
    }

    /// <summary>
    /// Writes log messages to the Unity console (UnityEngine.Debug) by severity, with the object
    /// they concern as context. Used by Logger.
    /// </summary>
    public static class LogWriter
    {
        public static void Write(LogSeverity severity, string message, UnityEngine.Object context)
        {
            switch (severity)
            {
                case LogSeverity.Error:
                    UnityEngine.Debug.LogError(message, context);
                    break;
                case LogSeverity.Warning:
                    UnityEngine.Debug.LogWarning(message, context);
                    break;
                default:
                    UnityEngine.Debug.Log(message, context);
                    break;
            }
        }
    }
}
