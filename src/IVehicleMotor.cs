/// <summary>
/// Input sink for a vehicle's drive; throttle, brake and steering are set separately.
/// </summary>
public interface IVehicleMotor
{
	bool IsGrounded { get; }

	bool IsBraking { get; }

	void Stop();

	void SetThrottle(float throttle);

	void Reset();

	void SetSteering(float steering);

	void SetBrake(float brake);
}
