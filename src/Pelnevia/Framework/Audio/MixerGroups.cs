using UnityEngine;
using UnityEngine.Audio;

namespace Pelnevia.Framework.Audio
{
	/// <summary>
	/// The game's audio mixers and the snapshots that switch sound effects on and off. Loaded from
	/// Resources (Audio/AudioMixerGroups) by the AudioManager.
	/// </summary>
	public class MixerGroups : ScriptableObject
	{
		/// <summary>
		/// Master mixer with the exposed volumes VolMaster, VolUI, VolMusic and VolSFX.
		/// </summary>
		public AudioMixer Master;

		public AudioMixer SFX;

		public AudioMixerSnapshot SFX_On;

		public AudioMixerSnapshot SFX_Off;
	}
}
