using UnityEngine;

namespace Pelnevia.Framework.Audio
{
	/// <summary>
	/// One looping source for a continuous sound such as riding wind. The intensity (0..1) sets the
	/// volume and the pitch value (0..1) picks a pitch within the group's range. Values are applied
	/// by Update.
	/// </summary>
	public class WindAudioLoop
	{
		private readonly AudioSource m_source;

		private AudioClipGroup m_group;

		private float m_intensity;

		private float m_pitch;

		public WindAudioLoop(Transform parent)
		{
			m_source = parent.gameObject.AddComponent<AudioSource>();
			m_source.playOnAwake = false;
			m_source.loop = true;
		}

		/// <summary>
		/// Starts the loop with a random clip of the group, silent until Update applies the
		/// intensity.
		/// </summary>
		public void Go(AudioClipGroup group)
		{
			m_group = group;
			m_source.Stop();
			if (group == null || group.ClipCount == 0)
			{
				return;
			}
			m_source.clip = group.GetRandomClip();
			m_source.spatialBlend = group.Is3DSound ? 1f : 0f;
			m_source.volume = 0f;
			m_source.Play();
		}

		public void Stop()
		{
			m_source.Stop();
			m_group = null;
		}

		public void SetIntesity(float intensity)
		{
			m_intensity = intensity;
		}

		public void SetPitch(float pitch)
		{
			m_pitch = pitch;
		}

		public void Update()
		{
			if (m_group == null)
			{
				return;
			}
			m_source.volume = Mathf.Clamp01(m_intensity) * m_group.Volume;
			m_source.pitch = m_group.GetPitch(Mathf.Clamp01(m_pitch));
		}
	}
}
