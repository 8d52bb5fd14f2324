/// <summary>
/// Level of a log message. Error, Warning, Info and Debug are severities (in this order, so
/// (LogLevel)0 is an error and (LogLevel)2 an info); Analytics marks messages of the analytics
/// channel, written as info.
/// </summary>
public enum LogLevel
{
    Error = 0,
    Warning = 1,
    Info = 2,
    Debug = 3,
    Analytics = 4,
}
