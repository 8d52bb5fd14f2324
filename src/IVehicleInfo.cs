/// <summary>
/// Static per-vehicle values shown or used by other components.
/// </summary>
public interface IVehicleInfo: IVehicleComponent
{
	float Intensity { get; }

	float Width { get; }

	float Height { get; }

	string DisplayName { get; }
}
