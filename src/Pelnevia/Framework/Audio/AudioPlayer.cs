using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Framework.Audio
{
	/// <summary>
	/// Plays one-shot sounds of clip groups on a pool of audio sources. A source is reused once its
	/// clip has finished.
	/// </summary>
	public static class AudioPlayer
	{
		private static readonly List<AudioSource> s_sources = new List<AudioSource>();

		private static GameObject s_root;

		/// <summary>
		/// Plays a random clip of the group at the given volume and a random pitch of its range.
		/// With a transform the sound is placed at its position (3D groups), without one it plays
		/// flat.
		/// </summary>
		public static void Play(AudioClipGroup group, float volume, Transform at)
		{
			Play(group, volume, at, Random.value);
		}

		/// <summary>
		/// As Play, at the pitch found at that point of the group's range (0 the lowest, 1 the
		/// highest), as the looping sounds take theirs.
		/// </summary>
		public static void Play(AudioClipGroup group, float volume, Transform at, float pitch)
		{
			AudioClip clip = group.GetRandomClip();
			if (clip == null)
			{
				return;
			}
			AudioSource source = GetFreeSource();
			source.clip = clip;
			source.loop = false;
			source.volume = Mathf.Clamp01(volume) * group.Volume;
			source.pitch = group.GetPitch(Mathf.Clamp01(pitch));
			if (at != null && group.Is3DSound)
			{
				source.transform.position = at.position;
				source.spatialBlend = 1f;
			}
			else
			{
				source.spatialBlend = 0f;
			}
			source.Play();
		}

		private static AudioSource GetFreeSource()
		{
			// Sources destroyed with their scene are dropped from the pool.
			s_sources.RemoveAll(s => s == null);
			for (int i = 0; i < s_sources.Count; i++)
			{
				if (!s_sources[i].isPlaying)
				{
					return s_sources[i];
				}
			}
			if (s_root == null)
			{
				s_root = new GameObject("AudioPlayer");
			}
			GameObject sourceObject = new GameObject("AudioPlayerSource_" + s_sources.Count);
			sourceObject.transform.SetParent(s_root.transform, false);
			AudioSource source = sourceObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			s_sources.Add(source);
			return source;
		}
	}
}
