using Pelnevia.Framework;

/// <summary>
/// Shared constant ground-plane vectors.
/// </summary>
public static class VectorDefaults
{
    public static readonly Vector2D Zero = new Vector2D(0f, 0f);
}
