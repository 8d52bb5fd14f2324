/*
 * Groups the roll, slide and impact clip sets for one ground type into an asset, exposed
 * read-only. GroundSampler returns the group of the dominant ground as CurrentAudioGroup.
 */
using UnityEngine;

using Pelnevia.Framework.Audio;

namespace Pelnevia.Downhill.Tracks.Grounds
{
    [CreateAssetMenu( fileName = "newGroudAudio", menuName = "Pelnevia Industries/Ground Audio Group", order = 161)]
    public class GroundAudioGroup : ScriptableObject
    {
        [SerializeField]
        private AudioClipGroup m_rollAudio;

        [SerializeField]
        private AudioClipGroup m_slideAudio;

        [SerializeField]
        private AudioClipGroup m_impactAudio;

        public AudioClipGroup rollAudio => m_rollAudio;
        public AudioClipGroup slideAudio => m_slideAudio;
        public AudioClipGroup impactAudio => m_impactAudio;
    }
}
