/// <summary>
/// Front and rear ground contact, ground distance and impact values, plus the surface sampler.
/// </summary>
public interface IVehicleTelemetry: IVehicleComponent
{
	float FrontContact { get; }

	float RearContact { get; }

	float FrontGroundDistance { get; }

	float RearGroundDistance { get; }

	float FrontImpact { get; }

	float RearImpact { get; }

	GroundSampler Surface { get; }
}
