// Stand-in for UnityEngine.Audio: AudioMixer, AudioMixerSnapshot. The mixer keeps its exposed float
// parameters (SetFloat/GetFloat) and records the last snapshot transition: the snapshots, weights and
// time, and the snapshot with the largest weight as the current one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public AudioMixer()
        {
        }

        /// <summary>Snapshot with the largest weight in the last transition (stand-in only).</summary>
        public AudioMixerSnapshot currentSnapshot { get; private set; }

        public bool SetFloat(string name, float value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            m_floats[name] = value;
            return true;
        }

        /// <summary>False when the parameter has never been set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return m_floats.TryGetValue(name ?? "", out value);
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || weights == null || snapshots.Length != weights.Length)
            {
                throw new ArgumentException("TransitionToSnapshots needs one weight per snapshot.");
            }
            AudioMixerSnapshot current = null;
            float best = float.NegativeInfinity;
            for (int i = 0; i < snapshots.Length; i++)
            {
                if (snapshots[i] != null && weights[i] > best)
                {
                    best = weights[i];
                    current = snapshots[i];
                }
            }
            if (current != null)
            {
                currentSnapshot = current;
            }
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixerSnapshot()
        {
        }
    }
}
