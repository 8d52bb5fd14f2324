namespace Pelnevia.Framework.EventSystem
{
    /// <summary>
    /// Analytics requests on the EventBus, values 8000.. (the bus keys all event enums on one
    /// integer space).
    /// </summary>
    public enum EventType_Analytics
    {
        StartFPSTracking = 8000,
        StopFPSTracking = 8001,
        TrackingGraphicsMode = 8002,
        TrackingMemoryFootprint = 8003,
    }
}
