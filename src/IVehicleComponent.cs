/// <summary>
/// Marker for the parts of a vehicle that other systems look up (controller, kinematics, info,
/// telemetry, crash info).
/// </summary>
public interface IVehicleComponent
{
}
