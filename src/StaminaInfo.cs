/// <summary>
/// Rider stamina for the HUD, 0 (empty) to 1 (full).
/// </summary>
public interface StaminaInfo
{
	float StaminaFraction { get; }
}
