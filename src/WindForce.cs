/*
 * Applies the global wind to this object's particles as a force over lifetime. Awake zeroes all
 * three axes and enables the module; the force changes only when UpdateWind is called.
 */
using UnityEngine;

public class WindForce : MonoBehaviour
{
	private void Awake()
	{
		this.windParticles = base.GetComponent<ParticleSystem>();
		this.forceOverLifetime = this.windParticles.forceOverLifetime;
		this.forceOverLifetime.x = this.CreateZeroCurve();
		this.forceOverLifetime.y = this.CreateZeroCurve();
		this.forceOverLifetime.z = this.CreateZeroCurve();
		this.forceOverLifetime.enabled = true;
	}

	private ParticleSystem.MinMaxCurve CreateZeroCurve()
	{
		return new ParticleSystem.MinMaxCurve(0f, 0f)
		{
			mode = ParticleSystemCurveMode.TwoConstants
		};
	}

	public void UpdateWind()
	{
		Vector4 wind = GlobalWind.WindVector;
		// Wind x drives world x and wind y drives z, each random between 0.9 and 1.1 of its scaled
		// value: wind.x 1 at scale 10 gives 9 to 11; y stays 0.
		this.forceOverLifetime.x = new ParticleSystem.MinMaxCurve(wind.x * 0.9f * this.m_windScale, wind.x * 1.1f * this.m_windScale);
		this.forceOverLifetime.z = new ParticleSystem.MinMaxCurve(wind.y * 0.9f * this.m_windScale, wind.y * 1.1f * this.m_windScale);
	}

	[SerializeField]
	private float m_windScale = 10f;

	private ParticleSystem windParticles;

	private ParticleSystem.ForceOverLifetimeModule forceOverLifetime;
}
