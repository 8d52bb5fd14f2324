using UnityEngine;

/// <summary>
/// Shared constant vectors of the camera, physics and placement code.
/// </summary>
public static class CameraConstants
{
    public static readonly Vector3 Zero = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 Up = new Vector3(0f, 1f, 0f);
    public static readonly Vector3 Down = new Vector3(0f, -1f, 0f);
    public static readonly Vector3 Forward = new Vector3(0f, 0f, 1f);

    /// <summary>
    /// The up direction of the world, for example the up vector of a camera target.
    /// </summary>
    public static readonly Vector3 WorldUp = Up;

    /// <summary>
    /// The normal of a flat ground.
    /// </summary>
    public static readonly Vector3 DefaultNormal = Up;

    /// <summary>
    /// A camera offset of nothing.
    /// </summary>
    public static readonly Vector3 NoOffset = Zero;

    /// <summary>
    /// The size of the bounds around a single camera target, before other targets widen them.
    /// </summary>
    public static readonly Vector3 MINIMUM_BOUNDS_SIZE = new Vector3(0.1f, 0.1f, 0.1f);

    public static readonly Vector3 One = new Vector3(1f, 1f, 1f);
}
