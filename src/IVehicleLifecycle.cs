using Pelnevia.Core;
using UnityEngine;
using Pelnevia.Downhill.Cameras.Modifier;
using Pelnevia.Downhill.Vehicle;

/// <summary>
/// The vehicle's animation as its controller drives it: Refresh each step, Pause and Resume with
/// the simulation, Reset to the starting state.
/// </summary>
internal interface IVehicleLifecycle
{
	void Refresh();

	void Reset();

	void Pause();

	void Resume();
}
