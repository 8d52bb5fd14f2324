using Pelnevia.Core;
using UnityEngine;
using Pelnevia.Downhill.Cameras.Modifier;
using Pelnevia.Downhill.Vehicle;

/// <summary>
/// Internal lifecycle contract; Reset returns to the starting state without disposing.
/// </summary>
internal interface IVehicleLifecycle
{
	void Initialize();

	void Reset();

	void Update();

	void Dispose();
}
