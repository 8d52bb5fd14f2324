// Stand-in for UnityEngine (engine): AudioSource, AudioClip. Nothing is heard. A clip is a blank
// placeholder with a length (asset field m_length, seconds). A source keeps its settings and its
// playback position, which runs on unscaled time times pitch (audio ignores Time.timeScale, as in
// Unity): it plays until the clip's end unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private float m_length;

        public AudioClip()
        {
        }

        public float length => m_length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                m_length = frequency > 0 ? lengthSamples / (float)frequency : 0f
            };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_clip;
        [SerializeField] private float m_volume = 1f;
        [SerializeField] private float m_pitch = 1f;
        [SerializeField] private bool m_loop;
        [SerializeField] private bool m_playOnAwake = true;
        [SerializeField] private float m_spatialBlend;

        private bool m_playing;
        private bool m_paused;
        private float m_startTime;
        private float m_position;
        private readonly List<float> m_oneShotEnds = new List<float>();

        public AudioClip clip { get => m_clip; set => m_clip = value; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get => m_pitch; set => m_pitch = value; }
        public bool loop { get => m_loop; set => m_loop = value; }
        public bool playOnAwake { get => m_playOnAwake; set => m_playOnAwake = value; }
        public float spatialBlend { get => m_spatialBlend; set => m_spatialBlend = Mathf.Clamp01(value); }

        private static float Now => Time.unscaledTime;

        private float ClipLength => m_clip != null ? m_clip.length : 0f;

        /// <summary>Seconds into the clip (negative while a PlayDelayed start is pending).</summary>
        private float RawPosition => m_paused || !m_playing ? m_position : m_position + (Now - m_startTime) * m_pitch;

        public bool isPlaying
        {
            get
            {
                if (m_paused)
                {
                    return false;
                }
                m_oneShotEnds.RemoveAll(end => end <= Now);
                if (m_oneShotEnds.Count > 0)
                {
                    return true;
                }
                return m_playing && m_clip != null && (m_loop ? ClipLength > 0f : RawPosition < ClipLength);
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_clip == null)
            {
                return;
            }
            m_playing = true;
            m_paused = false;
            m_position = -delay * m_pitch;
            m_startTime = Now;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_position = 0f;
            m_oneShotEnds.Clear();
        }
    }
}
