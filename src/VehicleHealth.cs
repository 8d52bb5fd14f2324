/// <summary>
/// Lets track pieces crash the vehicle: Kill crashes at once, OnCollisionImpact lets the impact
/// strength decide.
/// </summary>
public interface VehicleHealth
{
	void Kill();

	void OnCollisionImpact(AudioEventData impact);
}
