/// <summary>
/// The rider's stamina as the drive spends it: pedalling and boosting drain it, resting restores it.
/// </summary>
public interface IVehicleMotor
{
	bool IsBoosting { get; }

	bool CanPedal { get; }

	void StartBoost();

	void UpdateStamina(float deltaTime);

	void Reset();

	void SetSteering(float steering);

	void SetBrake(float brake);
}
