/*
 * Eases a weight up to a ceiling or back down to zero over a set duration. On each Advance it
 * pulls the subject's position and rotation toward a target by that weight and returns whether it
 * did so.
 */
using UnityEngine;

public class TransformBlend
{
	private Transform m_target;

	private float m_weight;

	private bool m_transition;

	private bool m_blendingIn;

	private float m_maxWeight = 1f;

	private float m_progress;

	private float m_speed = 1f;

	public void Clear()
	{
		m_transition = false;
		m_progress = 0f;
		m_speed = 1f;
		m_blendingIn = false;
		m_weight = 0f;
	}

	public void BlendTo(Transform target, float maxWeight, float duration)
	{
		m_maxWeight = maxWeight;
		m_target = target;
		m_speed = 1f / duration;
		m_transition = true;
		// Starting from the current fraction lets a blend begun mid-way continue instead of
		// restarting from zero.
		m_progress = m_weight / m_maxWeight;
		m_blendingIn = true;
	}

	public void Reset(float duration)
	{
		m_speed = 1f / duration;
		m_transition = true;
		m_progress = 1f - m_weight / m_maxWeight;
		m_blendingIn = false;
	}

	public bool Advance(Transform subject, float deltaTime)
	{
		if (m_transition)
		{
			m_progress += deltaTime * m_speed;
			m_weight = Mathf.SmoothStep(0f, m_maxWeight, m_blendingIn ? m_progress : (1f - m_progress));
			if (m_progress >= 1f)
			{
				m_weight = (m_blendingIn ? m_maxWeight : 0f);
				m_transition = false;
			}
		}
		if (m_transition || m_weight > 0.01f)
		{
			Apply(subject);
			return true;
		}
		return false;
	}

	private void Apply(Transform subject)
	{
		// Lerp starts from the subject's current pose, so the pull compounds over successive
		// frames.
		subject.position = Vector3.Lerp(subject.position, m_target.position, m_weight);
		subject.rotation = Quaternion.Slerp(subject.rotation, m_target.rotation, m_weight);
	}

	public override int GetHashCode()
	{
		return m_target.GetInstanceID();
	}
}
