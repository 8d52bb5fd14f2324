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
	/// Tears the controller down: it leaves the events and destroys its objects.
	/// </summary>
	void TearDown();

	void CacheRenderers(Renderer[] renderers);
}
