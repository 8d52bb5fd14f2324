/*
 * A vehicle body's physical state that also serves as a camera shot: motion, mass, drag and
 * friction.
 */
using UnityEngine;

public interface IVehicleBodyState: ICameraShot
{
	Vector3 Position { get; }

	Vector3 Velocity { get; }

	Vector3 Normal { get; }

	Vector3 AngularVelocity { get; }

	float Mass { get; }

	CameraMotion Material { get; }

	float Drag { get; }

	float Friction { get; }
}
