/*
 * Drives a ground-contact particle system from wheel data that a caller passes to Emit each frame:
 * ground sample, wheel pose, skid, speed, travel direction and impact. Emit moves this object to
 * the wheel and retunes emission, color, start speed, gravity, size and inherited velocity.
 * Continuous particles come only from rate over distance, so they appear only while the object
 * moves and skid is nonzero; impacts add a one-off burst. OnEnable must run before Emit, since it
 * caches the modules Emit writes to and zeroes the time-based rate. Pause and resume events freeze
 * and restart the system.
 */
using System;
using Pelnevia.Framework;
using UnityEngine;
using UnityEngine.Events;

public class GroundParticleEmitter : MonoBehaviour, IParticleEmitter
{
	[SerializeField]
	private ParticleSystem m_particleSystem;

	[SerializeField]
	private AnimationCurve m_size;

	[SerializeField]
	private AnimationCurve m_amount;

	[SerializeField]
	private AnimationCurve m_startSpeedByVelocity;

	[SerializeField]
	private AnimationCurve m_startSpeedByMass;

	[SerializeField]
	private AnimationCurve m_gravity;

	[SerializeField]
	private AnimationCurve m_velocityInheritanceByMass;

	[SerializeField]
	private float m_colorVarianceH = 0.1f;

	[SerializeField]
	private float m_colorVarianceS = 0.1f;

	[SerializeField]
	private float m_colorVarianceV = 0.1f;

	[SerializeField]
	private float m_amountScale = 30f;

	[SerializeField]
	private float m_impactEmission = 20f;

	private Transform particleTransform;

	private ParticleSystem.InheritVelocityModule inheritVelocity;

	private ParticleSystem.MinMaxCurve inheritVelocityCurve;

	private void OnEnable()
	{
		this.particleTransform = this.m_particleSystem.transform;
		this.inheritVelocity = this.m_particleSystem.inheritVelocity;
		this.inheritVelocityCurve = this.inheritVelocity.curve;
		// Two constants make each particle inherit a random fraction between constantMin and
		// constantMax.
		this.inheritVelocityCurve.mode = ParticleSystemCurveMode.TwoConstants;
		ParticleSystem.EmissionModule emission = this.m_particleSystem.emission;
		// Zeroes time-based emission so particles come only from the distance rate set in Emit.
		emission.rate = 0f;
		EventBus.AddListener(GameEvent.GamePaused, new UnityAction(this.OnGamePaused));
		EventBus.AddListener(GameEvent.GameResumed, new UnityAction(this.OnGameResumed));
	}

	private void OnDisable()
	{
		EventBus.RemoveListener(GameEvent.GamePaused, new UnityAction(this.OnGamePaused));
		EventBus.RemoveListener(GameEvent.GameResumed, new UnityAction(this.OnGameResumed));
	}

	private void OnGamePaused()
	{
		this.m_particleSystem.Pause();
	}

	private void OnGameResumed()
	{
		this.m_particleSystem.Play();
	}

	public void Emit(GroundSampler sampler, Vector3 position, Quaternion rotation, float sliding, float speed, Vector2D direction, float impact)
	{
		base.transform.position = position;
		base.transform.rotation = rotation;
		ParticleSystem.MainModule main = this.m_particleSystem.main;
		ParticleSystem.EmissionModule emission = this.m_particleSystem.emission;
		// Example: sliding 0.5, scale 30 and a curve value of 0.2 give 3 particles per unit of
		// distance moved; no sliding gives zero.
		emission.rateOverDistance = sliding * this.m_amountScale * this.m_amount.Evaluate(sampler.ParticleCount);
		main.startColor = this.GetParticleColor(sampler);
		// Below 0.01 the rest is skipped, including any impact burst; the start color has already
		// been set.
		if (emission.rateOverDistance.constant < 0.01f)
		{
			return;
		}
		float side = 0f;
		// Below speed 0.1 side stays 0, so no yaw or sideways speed boost is applied.
		if (speed > 0.1f)
		{
			// Side is the cosine between travel direction and this object's right axis, from -1 to
			// 1.
			side = Vector2D.Dot(direction.normalized, new Vector2D(base.transform.right));
		}
		// Yaws the particle child up to 80 degrees toward the travel side; side 0.5 gives 40
		// degrees.
		this.particleTransform.localRotation = Quaternion.Euler(0f, 80f * side, 0f);
		// Sideways motion raises speed: side 0.5 gives a factor of 1.5 × 0.3 = 0.45 on the product
		// of the two curves.
		main.startSpeed = this.m_startSpeedByVelocity.Evaluate(speed) * this.m_startSpeedByMass.Evaluate(sampler.ParticleWeight) * (1f + Mathf.Abs(side)) * 0.3f;
		main.gravityModifier = this.m_gravity.Evaluate(sampler.ParticleWeight);
		this.inheritVelocityCurve.constantMin = this.m_velocityInheritanceByMass.Evaluate(sampler.ParticleWeight) * 0.8f;
		// A curve value of 1 gives an inherited range of 0.8 to 1.2.
		this.inheritVelocityCurve.constantMax = this.inheritVelocityCurve.constantMin * 1.5f;
		// The curve is a struct copy, so the edited constants take effect only once assigned back
		// to the module.
		this.inheritVelocity.curve = this.inheritVelocityCurve;
		main.startSize = this.m_size.Evaluate(sampler.ParticleSize);
		if (impact > 0.1f)
		{
			// Multiplier and rotation are saved and restored around the burst so only these
			// particles get them. Example: impact 0.5 gives a 5× speed multiplier and, with the
			// default impact emission of 20, 10 particles aimed halfway toward straight up.
			float startSpeedMultiplier = main.startSpeedMultiplier;
			main.startSpeedMultiplier *= impact * 10f;
			Quaternion localRotation = this.particleTransform.localRotation;
			this.particleTransform.localRotation = Quaternion.Lerp(this.particleTransform.localRotation, Quaternion.LookRotation(Vector3.up, this.particleTransform.forward), 0.5f);
			this.m_particleSystem.Emit(Mathf.FloorToInt(impact * this.m_impactEmission));
			main.startSpeedMultiplier = startSpeedMultiplier;
			this.particleTransform.localRotation = localRotation;
		}
	}

	private Color GetParticleColor(GroundSampler sampler)
	{
		// Without a current run the color is fully transparent; otherwise the sample tint is
		// jittered in HSV by up to plus or minus each variance.
		if (GameFlowManager.CurrentRun != null)
		{
			Color tint = sampler.Tint;
			float hue;
			float saturation;
			float value;
			Color.RGBToHSV(tint, out hue, out saturation, out value);
			hue += UnityEngine.Random.Range(-this.m_colorVarianceH, this.m_colorVarianceH);
			saturation += UnityEngine.Random.Range(-this.m_colorVarianceS, this.m_colorVarianceS);
			value += UnityEngine.Random.Range(-this.m_colorVarianceV, this.m_colorVarianceV);
			return Color.HSVToRGB(hue, saturation, value);
		}
		return Color.clear;
	}
}
