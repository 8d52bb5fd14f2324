// Stand-in for UnityEngine.Audio: AudioMixer, AudioMixerGroup, AudioMixerSnapshot. The mixer keeps
// its exposed float parameters (SetFloat/GetFloat), its snapshots and groups (asset fields
// m_snapshots, m_groups) and records the last snapshot transition: the snapshots, weights and
// time, and the snapshot with the largest weight as the current one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [SerializeField] private AudioMixerSnapshot[] m_snapshots = new AudioMixerSnapshot[0];
        [SerializeField] private AudioMixerGroup[] m_groups = new AudioMixerGroup[0];
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public AudioMixer()
        {
        }

        /// <summary>Snapshot with the largest weight in the last transition (stand-in only).</summary>
        public AudioMixerSnapshot currentSnapshot { get; private set; }

        /// <summary>Snapshots of the last transition (stand-in only).</summary>
        public AudioMixerSnapshot[] transitionSnapshots { get; private set; } = new AudioMixerSnapshot[0];

        /// <summary>Weights of the last transition (stand-in only).</summary>
        public float[] transitionWeights { get; private set; } = new float[0];

        /// <summary>Time to reach of the last transition (stand-in only).</summary>
        public float transitionTime { get; private set; }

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

        public bool ClearFloat(string name)
        {
            return m_floats.Remove(name ?? "");
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            foreach (AudioMixerSnapshot snapshot in m_snapshots)
            {
                if (snapshot != null && snapshot.name == name)
                {
                    snapshot.audioMixer = this;
                    return snapshot;
                }
            }
            return null;
        }

        /// <summary>Groups whose name contains <paramref name="subPath"/> (all for an empty path).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var groups = new List<AudioMixerGroup>();
            foreach (AudioMixerGroup group in m_groups)
            {
                if (group != null && (string.IsNullOrEmpty(subPath) ||
                                      group.name.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    group.audioMixer = this;
                    groups.Add(group);
                }
            }
            return groups.ToArray();
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || weights == null || snapshots.Length != weights.Length)
            {
                throw new ArgumentException("TransitionToSnapshots needs one weight per snapshot.");
            }
            transitionSnapshots = (AudioMixerSnapshot[])snapshots.Clone();
            transitionWeights = (float[])weights.Clone();
            transitionTime = timeToReach;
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

    public class AudioMixerGroup : Object
    {
        [SerializeField] private AudioMixer m_audioMixer;

        public AudioMixerGroup()
        {
        }

        public AudioMixer audioMixer
        {
            get => m_audioMixer;
            internal set => m_audioMixer = value;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        [SerializeField] private AudioMixer m_audioMixer;

        public AudioMixerSnapshot()
        {
        }

        public AudioMixer audioMixer
        {
            get => m_audioMixer;
            internal set => m_audioMixer = value;
        }

        public void TransitionTo(float timeToReach)
        {
            if (m_audioMixer == null)
            {
                throw new InvalidOperationException("Snapshot '" + name + "' belongs to no mixer.");
            }
            m_audioMixer.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach);
        }
    }
}
