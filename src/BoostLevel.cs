/// <summary>
/// Boost strength in steps from None (0) up to Extreme (3).
/// </summary>
public enum BoostLevel
{
	None,
	Light = 1,
	Strong = 2,
	Extreme = 3
}
