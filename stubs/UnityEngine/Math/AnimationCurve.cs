// Stand-in for UnityEngine (math): AnimationCurve, Keyframe and WrapMode — a curve of Hermite keys evaluated as
// Unity does (tangents in value per time, infinite tangents hold the value, wrap modes outside the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also defines Once and Clamp (both 1), which this stub leaves out, so either
    /// value would fall to the default branch of Wrap and not be remapped.
    /// </summary>
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8
    }

    /// <summary>
    /// Unity's Keyframe also carries weightedMode, inWeight and outWeight; this stub has none, so
    /// Evaluate always uses plain unweighted Hermite segments.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>
    /// keys is a public field here, so assigning an array shares it and editing its elements
    /// changes the curve; in Unity, keys is a property whose getter and setter work on copies.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>The keys, sorted by time.</summary>
        public Keyframe[] keys = new Keyframe[0];
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>Inserts the key in time order; -1 if a key already has that time.</summary>
        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(keys ?? new Keyframe[0]);
            int index = 0;
            while (index < list.Count && list[index].time < key.time)
            {
                index++;
            }
            if (index < list.Count && list[index].time == key.time)
            {
                return -1;
            }
            list.Insert(index, key);
            keys = list.ToArray();
            return index;
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (keys.Length == 1)
            {
                return keys[0].value;
            }
            float start = keys[0].time, end = keys[keys.Length - 1].time;
            float span = end - start;
            if (time < start)
            {
                time = Wrap(preWrapMode, time, start, span);
            }
            else if (time > end)
            {
                time = Wrap(postWrapMode, time, start, span);
            }
            if (time <= start)
            {
                return keys[0].value;
            }
            if (time >= end)
            {
                return keys[keys.Length - 1].value;
            }
            int i = 0;
            while (i < keys.Length - 2 && time >= keys[i + 1].time)
            {
                i++;
            }
            return Hermite(keys[i], keys[i + 1], time);
        }

        private static float Wrap(WrapMode mode, float time, float start, float span)
        {
            if (span <= 0f)
            {
                return start;
            }
            switch (mode)
            {
                case WrapMode.Loop:
                    return start + Mathf.Repeat(time - start, span);
                case WrapMode.PingPong:
                    return start + Mathf.PingPong(time - start, span);
                default:
                    return time;
            }
        }

        private static float Hermite(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k0.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }
    }
}
