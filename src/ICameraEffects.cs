/// <summary>
/// Screen effects of the gameplay camera. Damping is the rider's fatigue, 0 (none) to 1.
/// </summary>
public interface ICameraEffects
{
	float Damping { set; }
}
