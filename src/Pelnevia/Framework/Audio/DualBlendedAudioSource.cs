using UnityEngine;

namespace Pelnevia.Framework.Audio
{
	/// <summary>
	/// Two looping sources on one object playing the first two clips of a group, cross-faded by the
	/// blend (0 = first clip only, 1 = second clip only). The intensity (0..1) sets the overall
	/// volume and the pitch value (0..1) picks a pitch within the group's range. Values are applied
	/// by Update.
	/// </summary>
	public class DualBlendedAudioSource
	{
		private readonly AudioSource m_sourceA;

		private readonly AudioSource m_sourceB;

		private AudioClipGroup m_group;

		private float m_intensity;

		private float m_blend;

		private float m_pitch;

		public DualBlendedAudioSource(Transform parent)
		{
			m_sourceA = CreateSource(parent);
			m_sourceB = CreateSource(parent);
		}

		/// <summary>
		/// Starts looping the group's clips, silent until Update applies the intensity. A null
		/// group stops both loops.
		/// </summary>
		public void Go(AudioClipGroup group)
		{
			m_group = group;
			m_sourceA.Stop();
			m_sourceB.Stop();
			if (group == null || group.ClipCount == 0)
			{
				return;
			}
			float spatialBlend = group.Is3DSound ? 1f : 0f;
			m_sourceA.clip = group.GetClip(0);
			m_sourceB.clip = group.GetClip(1);
			m_sourceA.spatialBlend = spatialBlend;
			m_sourceB.spatialBlend = spatialBlend;
			m_sourceA.volume = 0f;
			m_sourceB.volume = 0f;
			m_sourceA.Play();
			m_sourceB.Play();
		}

		public void SetIntesity(float intensity)
		{
			m_intensity = intensity;
		}

		public void SetBlend(float blend)
		{
			m_blend = blend;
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
			float volume = Mathf.Clamp01(m_intensity) * m_group.Volume;
			float blend = Mathf.Clamp01(m_blend);
			float pitch = m_group.GetPitch(Mathf.Clamp01(m_pitch));
			m_sourceA.volume = volume * (1f - blend);
			m_sourceB.volume = volume * blend;
			m_sourceA.pitch = pitch;
			m_sourceB.pitch = pitch;
		}

		private static AudioSource CreateSource(Transform parent)
		{
			AudioSource source = parent.gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.loop = true;
			return source;
		}
	}
}
