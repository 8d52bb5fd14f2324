using Pelnevia.Framework;
using UnityEngine;

/// <summary>
/// Position is settable, so implementations can teleport the vehicle.
/// </summary>
public interface IVehicleKinematics: IVehicleComponent
{
	Vector3 Position { get; set; }

	Vector3 Velocity { get; }

	/// <summary>
	/// An impulse changes velocity at once rather than being a continuous force.
	/// </summary>
	void ApplyImpulse(Vector3 impulse);

	Vector3 Forward { get; }

	Vector2D SlopeVector { get; }

	float Speed2 { get; }

	float Mass { get; }

	float Drag { get; }

	float Friction { get; }

	float Throttle { get; }

	float Brake { get; }

	float Steering2 { get; }
}
