/// <summary>
/// Live per-frame vehicle readings; Surface is the current ground sample.
/// </summary>
public interface IVehicleTelemetry: IVehicleComponent
{
	float Speed { get; }

	float Torque { get; }

	float Grip { get; }

	float Braking { get; }

	float Steering { get; }

	float Weight { get; }

	GroundSampler Surface { get; }
}
