/*
 * Holds the sun settings one post-process volume applies and computes how strongly that volume
 * affects a point. Start disables the component when the object lacks a volume or a collider.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
	public class SunParameter : MonoBehaviour
	{
		public SunParameter.SunParams m_params;

		private PostProcessVolume m_volume;

		private Collider m_collider;

		private void Start()
		{
			this.m_volume = base.GetComponent<PostProcessVolume>();
			this.m_collider = base.GetComponent<Collider>();
			if (!this.m_volume || !this.m_collider)
			{
				base.enabled = false;
			}
		}

		public float GetInfluence(Vector3 triggerPos)
		{
			// Disabled or zero-weight volumes contribute nothing; global volumes count fully
			// regardless of weight.
			if (!this.m_volume.enabled || this.m_volume.weight <= 0f)
			{
				return 0f;
			}
			if (this.m_volume.isGlobal)
			{
				return 1f;
			}
			float distance = float.PositiveInfinity;
			if (!this.m_collider.enabled)
			{
				return 0f;
			}
			Vector3 closestPoint = this.m_collider.ClosestPoint(triggerPos);
			// The offset is halved before squaring, so blending reaches twice the blend distance:
			// 4 units away with blend distance 4 gives 1 - 4/16 = 0.75, reaching 0 at 8 units.
			// Inside the collider the closest point is the position itself, giving full influence.
			float sqrMagnitude = ((closestPoint - triggerPos) / 2f).sqrMagnitude;
			if (sqrMagnitude < distance)
			{
				distance = sqrMagnitude;
			}
			float blendDistanceSqr = this.m_volume.blendDistance * this.m_volume.blendDistance;
			if (distance > blendDistanceSqr)
			{
				return 0f;
			}
			float influence = 1f;
			if (blendDistanceSqr > 0f)
			{
				influence = 1f - distance / blendDistanceSqr;
			}
			return influence * Mathf.Clamp01(this.m_volume.weight);
		}

		[Serializable]
		public struct SunParams
		{
			[Range(0f, 2f)]
			public float m_intensity;

			public Color m_color;

			[Range(0f, 1f)]
			public float m_shadowStrength;
		}
	}
}
