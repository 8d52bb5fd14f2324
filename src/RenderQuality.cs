/// <summary>
/// Render quality levels from Disabled (0) through Lowest to Extreme (4).
/// </summary>
public enum RenderQuality
{
	Disabled,
	Lowest = 1,
	Light = 2,
	Strong = 3,
	Extreme = 4
}
