/*
 * Contract for emitting particles from a ground sampler, pose, size, lifetime, direction and
 * intensity.
 */
using Pelnevia.Framework;
using UnityEngine;

public interface IParticleEmitter
{
	void Emit(GroundSampler sampler, Vector3 position, Quaternion rotation, float size, float lifetime, Vector2D direction, float intensity);
}
