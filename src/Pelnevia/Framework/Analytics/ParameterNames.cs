namespace Pelnevia.Framework.Analytics
{
    /// <summary>
    /// Parameters staged on an analytics sink before an event is sent.
    /// </summary>
    public enum ParameterNames
    {
        EventName,
        Location,
        TrackName,
        CrashReason,
        VehicleName,
        Time,
        GraphicsLOD,
        PlatformResourceId,
        Platform,
        IsAirborne,
        Speed,
        MinFramesPerSecond
    }
}
