/*
 * Names the analytics events; DefaultAnalyticsSink sends each value's ToString name as the event
 * field, so renaming a value changes the data sent.
 */
namespace Pelnevia.Framework.Analytics
{
    /// <summary>
    /// The analytics events the game sends.
    /// </summary>
    public enum EventNames
    {
        UiEvent,
        TrackingStartLoading,
        TrackingStopLoading,
        TrackingCrash,
        TrackingCrashPosition,
        PlayerReset,
        TrackingRunEnd,
        TrackingStrafeToggled,
        TrackingStartFPS,
        TrackingStopFPS,
        TrackingGraphicsMode,
        TrackingMemoryFootprint,
        TrackingIntermediatePath
    }
}
