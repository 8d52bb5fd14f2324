using Pelnevia.Framework;
using UnityEngine;

/// <summary>
/// Position is settable, so implementations can teleport the vehicle.
/// </summary>
public interface IVehicleKinematics: IVehicleComponent
{
	Vector3 Position { get; set; }

	Vector3 Forward { get; }

	/// <summary>
	/// Moves the vehicle by the offset at once.
	/// </summary>
	void Move(Vector3 offset);

	Vector3 LastControlledPosition { get; }

	Vector2D Velocity2D { get; }

	float VerticalVelocity { get; }

	float Speed2D { get; }

	float Speed3D { get; }

	float Yaw { get; }

	float RearSkid { get; }

	float FrontSkid { get; }

	float MaxSpeed { get; }
}
