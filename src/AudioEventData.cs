using Pelnevia.Framework;
using UnityEngine;

/// <summary>
/// An impact: where it happened, the horizontal velocity of the vehicle that hit, and how hard.
/// </summary>
public class AudioEventData
{
	public AudioEventData(Vector3 position, Vector2D velocity, float strength)
	{
		Position = position;
		Velocity = velocity;
		Strength = strength;
	}

	/// <summary>
	/// An impact from a physics collision: the first contact point (the other body's position if
	/// there is none) and the relative speed as strength.
	/// </summary>
	public AudioEventData(Collision collision, Vector2D velocity)
		: this(collision.contactCount > 0 ? collision.GetContact(0).point : collision.transform.position, velocity, collision.relativeVelocity.magnitude)
	{
	}

	public Vector3 Position { get; private set; }

	/// <summary>
	/// Horizontal velocity of the impact; its direction is the direction of the hit.
	/// </summary>
	public Vector2D Velocity { get; private set; }

	public float Strength { get; private set; }

	/// <summary>
	/// Parameter handed to the sound played for this impact.
	/// </summary>
	public float extraParam => Strength;
}
