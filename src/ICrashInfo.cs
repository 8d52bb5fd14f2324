/*
 * Vehicle component that gives the crash reason and the impact point.
 */
using Pelnevia.Downhill.Vehicle;
using UnityEngine;

public interface ICrashInfo: IVehicleComponent
{
	CrashReason Reason { get; }

	Vector3 ImpactPoint { get; }
}
