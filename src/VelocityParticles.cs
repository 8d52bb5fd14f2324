/*
 * Scales a set of particle groups by vehicle speed and pushes their particles along the direction
 * of travel. SetVelocity maps speed to an intensity, then each group is switched on or off against
 * its minimum and has its rate, start speed and lifetime velocity multipliers set. Awake must run
 * first: it records each system's authored rate and speed as the bases those multipliers scale,
 * and installs the lifetime velocity curves.
 */
using Pelnevia.Downhill.Effects;
using UnityEngine;

public class VelocityParticles : MonoBehaviour
{
	private void Awake()
	{
		for (int i = 0; i < this.m_particleGroups.Length; i++)
		{
			this.InitializeGroup(this.m_particleGroups[i]);
		}
	}

	public void SetVelocity(Vector3 velocity)
	{
		this.intensity = this.m_speed2Intensity.Evaluate(velocity.magnitude);
		// Zero velocity normalizes to the zero vector, leaving no directional push.
		this.velocityDirection = velocity.normalized * this.m_velocityDirectionFactor;
		this.UpdateGroups();
	}

	private void UpdateGroups()
	{
		for (int i = 0; i < this.m_particleGroups.Length; i++)
		{
			this.UpdateGroup(this.m_particleGroups[i]);
		}
	}

	private void UpdateGroup(ParticleGroup group)
	{
		if (this.intensity >= group.minimumIntensity)
		{
			group.particleSystem.gameObject.SetActive(true);
			ParticleSystem.EmissionModule emission = group.particleSystem.emission;
			// Rebuilt from the stored base each call rather than scaled in place, so repeated
			// calls never compound.
			emission.rateOverTimeMultiplier = group.baseCount * group.countByIntensity.Evaluate(this.intensity);
			ParticleSystem.MainModule main = group.particleSystem.main;
			main.startSpeedMultiplier = group.baseSpeed * group.speedByIntensity.Evaluate(this.intensity);
			ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = group.particleSystem.velocityOverLifetime;
			if (velocityOverLifetime.enabled)
			{
				// With factor 0.2, each axis is scaled by 1.2, the upper curve's starting value.
				float randomizeScale = 1f + group.velocityRandomizeFactor;
				velocityOverLifetime.xMultiplier = this.velocityDirection.x * randomizeScale;
				velocityOverLifetime.yMultiplier = ((!group.invertVelocityYDirection) ? this.velocityDirection.y : (-this.velocityDirection.y)) * randomizeScale;
				velocityOverLifetime.zMultiplier = this.velocityDirection.z * randomizeScale;
			}
		}
		else
		{
			// The system stays off until intensity reaches the minimum again.
			group.particleSystem.gameObject.SetActive(false);
		}
	}

	private void InitializeGroup(ParticleGroup group)
	{
		group.baseCount = group.particleSystem.emission.rateOverTimeMultiplier;
		group.baseSpeed = group.particleSystem.main.startSpeedMultiplier;
		ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = group.particleSystem.velocityOverLifetime;
		if (velocityOverLifetime.enabled)
		{
			velocityOverLifetime.xMultiplier = 1f;
			velocityOverLifetime.yMultiplier = 1f;
			velocityOverLifetime.zMultiplier = 1f;
			AnimationCurve animationCurve = new AnimationCurve();
			// Particles take a random value between two curves that fall to 0 over their life:
			// with factor 0.25 the lower starts at 0.5 and the upper at 1.25.
			animationCurve.AddKey(new Keyframe(0f, 1f - 2f * group.velocityRandomizeFactor, 0f, -2f * (1f - 2f * group.velocityRandomizeFactor)));
			animationCurve.AddKey(new Keyframe(1f, 0f, 0f, 0f));
			AnimationCurve animationCurve2 = new AnimationCurve();
			animationCurve2.AddKey(new Keyframe(0f, 1f + group.velocityRandomizeFactor, 0f, -2f));
			animationCurve2.AddKey(new Keyframe(1f, 0f, 0f, 0f));
			ParticleSystem.MinMaxCurve minMaxCurve = new ParticleSystem.MinMaxCurve(1f, animationCurve, animationCurve2);
			velocityOverLifetime.x = minMaxCurve;
			velocityOverLifetime.y = minMaxCurve;
			velocityOverLifetime.z = minMaxCurve;
		}
	}

	[SerializeField]
	private ParticleGroup[] m_particleGroups;

	[SerializeField]
	private AnimationCurve m_speed2Intensity;

	[SerializeField]
	private float m_velocityDirectionFactor = 1f;

	private float intensity;

	private Vector3 velocityDirection;
}
