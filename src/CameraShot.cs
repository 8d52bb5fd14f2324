/*
 * Holds a fixed position, a motion value, drag and friction for use as a tracked target, reporting
 * zero mass and a default normal.
 */
using UnityEngine;

public class CameraShot : IVehicleBodyState, ICameraShot
{
	public bool IsDestroyed => this == null;

	public float Friction { get; private set; }

	public float Drag { get; private set; }

	public CameraMotion Material { get; private set; }

	public Vector3 Position { get; set; }

	public Vector3 Velocity => Position;

	public Vector3 AngularVelocity => Position;

	public Vector3 Normal => CameraConstants.DefaultNormal;

	public float Mass => 0f;

	/// <summary>
	/// Only the position can change after construction.
	/// </summary>
	public CameraShot(Vector3 position, CameraMotion motion, float drag, float friction)
	{
		Position = position;
		Material = motion;
		Friction = friction;
		Drag = drag;
	}
}
