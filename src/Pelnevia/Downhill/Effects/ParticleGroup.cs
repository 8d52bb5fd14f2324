/*
 * Settings for one particle system that VelocityParticles scales by speed intensity; baseCount and
 * baseSpeed hold its authored rate and speed, captured at startup.
 */
using System;
using UnityEngine;

namespace Pelnevia.Downhill.Effects
{
	[Serializable]
	internal class ParticleGroup
	{
		public ParticleSystem particleSystem;

		public AnimationCurve countByIntensity;

		public AnimationCurve speedByIntensity;

		public bool invertVelocityYDirection;

		[Range(0f, 1f)]
		public float velocityRandomizeFactor;

		[Range(0f, 1f)]
		public float minimumIntensity;

		public float baseCount { get; set; }

		public float baseSpeed { get; set; }
	}
}
