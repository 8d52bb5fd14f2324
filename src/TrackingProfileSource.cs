using Pelnevia.Downhill.Analytics;

/// <summary>
/// Supplies the tracking profile (group priorities and disabled sections) of one analytics sink.
/// </summary>
public interface TrackingProfileSource
{
    TrackingProfile Profile { get; }
}
