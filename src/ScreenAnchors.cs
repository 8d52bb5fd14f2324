using UnityEngine;

/// <summary>
/// Shared constant 2D points of the screen and HUD code.
/// </summary>
public static class ScreenAnchors
{
    /// <summary>
    /// The bottom-left corner of the screen, the screen position of "no touch".
    /// </summary>
    public static readonly Vector2 Origin = new Vector2(0f, 0f);
}
