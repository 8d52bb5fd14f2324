using Pelnevia.Framework;

/// <summary>
/// Shared constant ground-plane vectors. EKKOIDJLMKJ is the zero vector.
/// </summary>
public static class VectorDefaults
{
    public static readonly Vector2D EKKOIDJLMKJ = new Vector2D(0f, 0f);
}
