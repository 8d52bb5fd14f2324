/// <summary>
/// The rider's input as the vehicle applies it (boost is the share of acceleration above 1).
/// </summary>
public interface IVehicleInfo: IVehicleComponent
{
	float SteerInput { get; }

	float AccelerationInput { get; }

	float BoostInput { get; }

	string DisplayName { get; }
}
