using System;
using Pelnevia.Reporting;

/// <summary>
/// The game's logger. Messages go to the Unity console through UnityEngine.Debug, as a log, a
/// warning or an error. The severity of a message is the higher of the method's own (LogWarning
/// warns, LogError errs, the others just log) and the level passed in, so
/// LogWarning(LogLevel.Debug, ...) is a warning and Log(LogLevel.Error, ...) an error.
/// Format arguments are applied with string.Format; a message without arguments is written as is.
/// </summary>
public static class Logger
{
    #region Log

    public static void Log(string message, params object[] args)
    {
        Write(LogSeverity.Log, Format(message, args), null);
    }

    public static void Log(LogLevel level, string message, params object[] args)
    {
        Write(SeverityOf(level, LogSeverity.Log), Format(message, args), null);
    }

    public static void Log(LogLevel level, object message)
    {
        Write(SeverityOf(level, LogSeverity.Log), message == null ? "null" : message.ToString(), null);
    }

    public static void Log(UnityEngine.Object context, LogLevel level, string message)
    {
        Write(SeverityOf(level, LogSeverity.Log), message, context);
    }

    public static void Log(string message, LogLevel level, UnityEngine.Object context)
    {
        Write(SeverityOf(level, LogSeverity.Log), message, context);
    }

    #endregion

    #region Warning

    public static void LogWarning(string message)
    {
        Write(LogSeverity.Warning, message, null);
    }

    public static void LogWarning(LogLevel level, string message)
    {
        Write(SeverityOf(level, LogSeverity.Warning), message, null);
    }

    public static void LogWarning(UnityEngine.Object context, LogLevel level, string message)
    {
        Write(SeverityOf(level, LogSeverity.Warning), message, context);
    }

    #endregion

    #region Error

    public static void LogError(object message)
    {
        Write(LogSeverity.Error, message == null ? "null" : message.ToString(), null);
    }

    public static void LogError(string message, UnityEngine.Object context)
    {
        Write(LogSeverity.Error, message, context);
    }

    public static void LogError(LogLevel level, string message)
    {
        Write(LogSeverity.Error, message, null);
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Write(LogSeverity.Error, Format(format, args), null);
    }

    public static void LogException(Exception exception)
    {
        UnityEngine.Debug.LogException(exception);
    }

    public static void LogException(LogLevel level, Exception exception)
    {
        UnityEngine.Debug.LogException(exception);
    }

    public static void LogException(UnityEngine.Object context, LogLevel level, Exception exception)
    {
        UnityEngine.Debug.LogException(exception, context);
    }

    /// <summary>
    /// Reports an exception whose message is a format: the arguments are filled into it, and the
    /// inner exception, if any, is named after it.
    /// </summary>
    public static void LogException(UnityEngine.Object context, LogLevel level, Exception exception, params object[] args)
    {
        if (args == null || args.Length == 0)
        {
            LogException(context, level, exception);
            return;
        }
        string message = exception.GetType().Name + ": " + Format(exception.Message, args);
        if (exception.InnerException != null)
        {
            message += " (" + exception.InnerException.GetType().Name + ": " + exception.InnerException.Message + ")";
        }
        Write(LogSeverity.Error, message, context);
    }

    #endregion

    private static LogSeverity SeverityOf(LogLevel level, LogSeverity methodSeverity)
    {
        LogSeverity levelSeverity;
        switch (level)
        {
            case LogLevel.Error:
                levelSeverity = LogSeverity.Error;
                break;
            case LogLevel.Warning:
                levelSeverity = LogSeverity.Warning;
                break;
            default:
                levelSeverity = LogSeverity.Log;
                break;
        }
        return levelSeverity > methodSeverity ? levelSeverity : methodSeverity;
    }

    private static string Format(string format, object[] args)
    {
        if (format == null)
        {
            return "null";
        }
        if (args == null || args.Length == 0)
        {
            return format;
        }
        return string.Format(format, args);
    }

    private static void Write(LogSeverity severity, string message, UnityEngine.Object context)
    {
        LogWriter.Write(severity, message, context);
    }
}
