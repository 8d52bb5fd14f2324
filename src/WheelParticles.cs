/*
 * Feeds one wheel's ground contact into every particle emitter on this object and its children
 * each frame. It reads skid, speed, direction and impact for the front or rear wheel from the
 * vehicle above its parent, and sends zeros while that wheel is more than 0.1 above ground.
 * Nothing happens until GroundSurface is assigned.
 */
using System;
using Pelnevia.Framework;
using UnityEngine;

public class WheelParticles : MonoBehaviour, IParticleHost
{
	public GroundSampler GroundSurface { private get; set; }

	private void Awake()
	{
		this.cachedTransform = base.transform;
		this.groundMask = LayerMask.GetMask(new string[]
		{
			LayerNames.GroundLayerName
		});
		// The search starts at the parent, skipping this object; the vehicle must also implement
		// IVehicleTelemetry, which Update reads without a null check.
		this.vehicle = base.transform.parent.GetComponentInParent<IVehicleKinematics>();
		this.telemetry = (this.vehicle as IVehicleTelemetry);
		// Replaces whatever the serialized array held with the emitters found at startup.
		this.m_groundParticles = base.GetComponentsInChildren<IParticleEmitter>();
	}

	private void Update()
	{
		if (this.GroundSurface == null)
		{
			return;
		}
		float sliding = (this.m_wheel == WheelParticles.WheelPosition.Front) ? this.vehicle.FrontSkid : this.vehicle.RearSkid;
		float speed = this.vehicle.Speed2D;
		Vector2 slope = Vector2D.Convert(this.vehicle.Velocity2D);
		float impact = (this.m_wheel == WheelParticles.WheelPosition.Front) ? this.telemetry.FrontImpact : this.telemetry.RearImpact;
		if ((this.m_wheel == WheelParticles.WheelPosition.Front && this.telemetry.FrontGroundDistance > 0.1f) || (this.m_wheel == WheelParticles.WheelPosition.Rear && this.telemetry.RearGroundDistance > 0.1f))
		{
			sliding = 0f;
			speed = 0f;
			slope = Vector2.zero;
			impact = 0f;
		}
		// Keyed per wheel, so front and rear each keep their own debug line.
		DebuggingOutput.AddOutput("particleEmi" + this.m_wheel, string.Concat(new string[]
		{
			"Particle Emission ",
			this.m_wheel.ToString(),
			"\n\tSliding: ",
			sliding.ToString("0.00"),
			"\n\tSpeedMag2D: ",
			speed.ToString("0.00")
		}));
		for (int i = 0; i < this.m_groundParticles.Length; i++)
		{
			this.m_groundParticles[i].Emit(this.GroundSurface, this.cachedTransform.position, this.cachedTransform.rotation, sliding, speed, Vector2D.Convert(slope), impact);
		}
	}

	[SerializeField]
	private IParticleEmitter[] m_groundParticles;

	[SerializeField]
	private WheelParticles.WheelPosition m_wheel;

	private Transform cachedTransform;

	private LayerMask groundMask;

	private IVehicleKinematics vehicle;

	private IVehicleTelemetry telemetry;

	public enum WheelPosition
	{
		Front,
		Rear
	}
}
