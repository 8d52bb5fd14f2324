/*
 * Plays a rate-limited sound when any of the ragdoll's rigidbodies collides, with volume scaled by
 * the relative speed.
 */
using UnityEngine;
using Pelnevia.Framework.Audio;

public class RagdollCollisionSounds : MonoBehaviour 
{
	[SerializeField]
	AudioClipGroup m_ragdollSounds;
	[SerializeField]
	float m_minTimeBetweenSounds = 1f;
	[SerializeField]
	float m_minVelocity = 1f;
	[SerializeField]
	float m_volume = 1f;
	float m_timeStamp;
	[SerializeField]
	Transform m_audioPosition;

	void OnEnable()
	{
		// Collisions make no sound for 0.2 time units after the component is enabled.
		m_timeStamp = GameTime.GetTime() + 0.2f;
	}

	void Start()
	{
		// Every child rigidbody's object gets a CollisionNotifier hooked to OnCollision.
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		CollisionNotifier observer;

		for (int i = 0; i < rigidbodies.Length; i++)
		{
			observer = Extensions.GetComponent<CollisionNotifier>(rigidbodies[i].gameObject, true);
			observer.CollisionEnterDelegates += OnCollision;
		}
	}

	void OnCollision(Collision collision)
	{
		if (m_timeStamp < GameTime.GetTime())
		{
			// The cooldown restarts before the intensity check, so a hit too soft to play still
			// blocks sounds for m_minTimeBetweenSounds.
			m_timeStamp = GameTime.GetTime() + m_minTimeBetweenSounds;
			// Each unit of speed over m_minVelocity adds 0.1. A speed of 6 with the default of 1
			// plays at half of m_volume, and 11 or more plays at the full m_volume.
			float intensity = (collision.relativeVelocity.magnitude - m_minVelocity) * 0.1f;

			if (intensity > 0)
			{
				AudioPlayer.Play(m_ragdollSounds, m_volume * Mathf.Clamp01(intensity), m_audioPosition);
			}
		}
	}
}
