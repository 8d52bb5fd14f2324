/*
 * Holds the camera modifier values currently in effect and eases them toward either a requested
 * set or the serialized default. BlendTo and Reset record a start point, a target, which groups to
 * touch and a speed. Update then advances the progress each frame, and Blend rewrites only the
 * flagged distance, pitch and vertical-shift ranges. A target marked absolute is reached directly,
 * while a non-absolute target is read as multipliers on the default values.
 */
using System;
using UnityEngine;
using Pelnevia.Downhill.Cameras.Modifier;

namespace Pelnevia.Downhill.Cameras
{
	[Serializable]
	public class DynamicCameraParameters
	{
		[SerializeField]
		private CameraModifierParameters m_defaultParameter;

		private CameraModifierParameters m_blendToParameter;

		private CameraModifierParameters m_blendFromParameter;

		private CameraModifierParameters m_currentParameter;

		private BlendFlags m_resetFlags;

		private bool m_transition;

		private float m_transitionProgress;

		/// <summary>
		/// Progress per second, the reciprocal of the requested duration; it is set back to 1 when
		/// the default is applied.
		/// </summary>
		private float m_transitionSpeed = 1f;

		public CameraModifierParameters CurrentParameters => m_currentParameter;

		public void ApplyDefault()
		{
			// Marking the default absolute makes a later Reset lerp straight to its values rather
			// than treating them as multipliers.
			m_defaultParameter.absolute = true;
			m_currentParameter = m_defaultParameter;
			m_transition = false;
			m_transitionProgress = 0f;
			m_transitionSpeed = 1f;
		}

		public void BlendTo(CameraModifierParameters parameters, float duration)
		{
			// Every group is re-blended here, unlike Reset, where the caller picks the groups as
			// an int bit mask cast to BlendFlags.
			m_resetFlags = (BlendFlags.Distance | BlendFlags.Pitch | BlendFlags.VerticalShift | BlendFlags.Other);
			m_blendToParameter = parameters;
			m_blendFromParameter = m_currentParameter;
			m_blendFromParameter.absolute = true;
			// A zero duration gives an infinite speed, which Update turns into an immediate jump
			// to the target.
			m_transitionSpeed = 1f / duration;
			m_transition = true;
			m_transitionProgress = 0f;
		}

		public void Reset(float duration, int flags)
		{
			m_resetFlags = (BlendFlags)flags;
			m_blendFromParameter = m_currentParameter;
			m_blendFromParameter.absolute = true;
			m_blendToParameter = m_defaultParameter;
			m_transitionSpeed = 1f / duration;
			m_transition = true;
			m_transitionProgress = 0f;
		}

		public void Update(float deltaTime)
		{
			if (!m_transition)
			{
				return;
			}
			if (float.IsInfinity(m_transitionSpeed))
			{
				m_transitionProgress = 1f;
			}
			else
			{
				m_transitionProgress += deltaTime * m_transitionSpeed;
			}
			if (m_transitionProgress >= 1f)
			{
				m_transition = false;
				m_transitionProgress = 1f;
			}
			// SmoothStep eases in and out, so the blend starts and ends slowly: a progress of 0.25
			// gives 0.15625.
			Blend(Mathf.SmoothStep(0f, 1f, m_transitionProgress));
		}

		private void Blend(float t)
		{
			float a = 1f - t;
			if (m_blendToParameter.absolute)
			{
				// Example at t = 0.5: a distanceMax of 10 in the start set and 20 in the target
				// gives 10 × 0.5 + 20 × 0.5 = 15.
				if ((m_resetFlags & BlendFlags.Distance) > (BlendFlags)0)
				{
					m_currentParameter.distanceMax = m_blendFromParameter.distanceMax * a + m_blendToParameter.distanceMax * t;
					m_currentParameter.distanceMin = m_blendFromParameter.distanceMin * a + m_blendToParameter.distanceMin * t;
				}
				if ((m_resetFlags & BlendFlags.Pitch) > (BlendFlags)0)
				{
					m_currentParameter.pitchMax = m_blendFromParameter.pitchMax * a + m_blendToParameter.pitchMax * t;
					m_currentParameter.pitchMin = m_blendFromParameter.pitchMin * a + m_blendToParameter.pitchMin * t;
				}
				if ((m_resetFlags & BlendFlags.VerticalShift) > (BlendFlags)0)
				{
					m_currentParameter.verticalShiftMax = m_blendFromParameter.verticalShiftMax * a + m_blendToParameter.verticalShiftMax * t;
					m_currentParameter.verticalShiftMin = m_blendFromParameter.verticalShiftMin * a + m_blendToParameter.verticalShiftMin * t;
				}
			}
			else
			{
				// Relative target: the value reached at t = 1 is the default times the target, so
				// a default distanceMax of 8 and a target of 1.5 end at 12.
				if ((m_resetFlags & BlendFlags.Distance) > (BlendFlags)0)
				{
					m_currentParameter.distanceMax = m_blendFromParameter.distanceMax * a + m_defaultParameter.distanceMax * m_blendToParameter.distanceMax * t;
					m_currentParameter.distanceMin = m_blendFromParameter.distanceMin * a + m_defaultParameter.distanceMin * m_blendToParameter.distanceMin * t;
				}
				if ((m_resetFlags & BlendFlags.Pitch) > (BlendFlags)0)
				{
					m_currentParameter.pitchMax = m_blendFromParameter.pitchMax * a + m_defaultParameter.pitchMax * m_blendToParameter.pitchMax * t;
					m_currentParameter.pitchMin = m_blendFromParameter.pitchMin * a + m_defaultParameter.pitchMin * m_blendToParameter.pitchMin * t;
				}
				if ((m_resetFlags & BlendFlags.VerticalShift) > (BlendFlags)0)
				{
					m_currentParameter.verticalShiftMax = m_blendFromParameter.verticalShiftMax * a + m_defaultParameter.verticalShiftMax * m_blendToParameter.verticalShiftMax * t;
					m_currentParameter.verticalShiftMin = m_blendFromParameter.verticalShiftMin * a + m_defaultParameter.verticalShiftMin * m_blendToParameter.verticalShiftMin * t;
				}
			}
		}
	}
}
