using System;

namespace Pelnevia.Downhill.Cameras.Modifier
{
    /// <summary>
    /// Camera blend channels, passed around as an int mask. FieldOfView (16) also resets the
    /// replacement-camera (transform) blends.
    /// </summary>
    [Flags]
    public enum BlendFlags
    {
        Distance = 1,
        Height = 2,
        Pitch = 4,
        Yaw = 8,
        FieldOfView = 16,
        VerticalShift = 32,
        Other = 64
    }
}
