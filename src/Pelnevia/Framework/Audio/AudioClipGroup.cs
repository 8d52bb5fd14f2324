using UnityEngine;

namespace Pelnevia.Framework.Audio
{
	/// <summary>
	/// A set of interchangeable clips for one sound, with its volume, pitch range and whether it is
	/// placed in the world (3D) or played flat (2D).
	/// </summary>
	[CreateAssetMenu(fileName = "newAudioClipGroup", menuName = "Pelnevia Industries/Audio Clip Group")]
	public class AudioClipGroup : ScriptableObject
	{
		[SerializeField]
		private AudioClip[] m_clips = new AudioClip[0];

		[SerializeField]
		[Range(0f, 1f)]
		private float m_volume = 1f;

		[SerializeField]
		private float m_minPitch = 1f;

		[SerializeField]
		private float m_maxPitch = 1f;

		[SerializeField]
		private bool m_is3DSound;

		public bool Is3DSound => m_is3DSound;

		public float Volume => m_volume;

		public int ClipCount => m_clips.Length;

		public AudioClip GetClip(int index)
		{
			return m_clips[index % m_clips.Length];
		}

		/// <summary>
		/// A clip picked at random, or null when the group holds none.
		/// </summary>
		public AudioClip GetRandomClip()
		{
			if (m_clips.Length == 0)
			{
				return null;
			}
			return m_clips[Random.Range(0, m_clips.Length)];
		}

		/// <summary>
		/// The pitch at a point of the group's range, 0 giving the lowest and 1 the highest.
		/// </summary>
		public float GetPitch(float t)
		{
			return Mathf.Lerp(m_minPitch, m_maxPitch, t);
		}
	}
}
