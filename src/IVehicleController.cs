using Pelnevia.Downhill.Cameras;
using Pelnevia.Downhill.Vehicle;
using Pelnevia.Framework;
using UnityEngine;

/// <summary>
/// Priority orders controllers when several are attached to one vehicle.
/// </summary>
public interface IVehicleController: IVehicleComponent
{
	int Priority { get; }

	/// <summary>
	/// Binds the controller to a motor; index gives its slot.
	/// </summary>
	void Attach(IVehicleMotor motor, LocomotionParameter parameter, int index);

	void Activate();

	void Deactivate();

	void Reset();

	/// <summary>
	/// Called each frame while the controller is active.
	/// </summary>
	void Tick();

	void CacheRenderers(Renderer[] renderers);
}
