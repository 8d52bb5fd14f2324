// Stand-in for UnityEngine (engine): Animator, AnimatorCullingMode, AnimatorStateInfo,
// RuntimeAnimatorController. There is no state machine: the animator keeps its parameters
// (floats, integers, bools; a trigger is a bool that SetTrigger sets and ResetTrigger clears),
// the state last played (Play/CrossFade) and its time, which Update(deltaTime) advances by
// deltaTime * speed. Parameter names are hashed with StringToHash (CRC-32, stable).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_shortNameHash;
        internal int m_fullPathHash;
        internal float m_normalizedTime;
        internal float m_length;
        internal float m_speed;

        public int shortNameHash => m_shortNameHash;
        public int fullPathHash => m_fullPathHash;
        public float normalizedTime => m_normalizedTime;
        public float length => m_length;
        public float speed => m_speed;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_shortNameHash || hash == m_fullPathHash;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Length in seconds given to every state (there are no clips).</summary>
        private const float StateLength = 1f;

        [SerializeField] private RuntimeAnimatorController m_controller;
        [SerializeField] private float m_speed = 1f;
        [SerializeField] private AnimatorCullingMode m_cullingMode = AnimatorCullingMode.AlwaysAnimate;

        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_integers = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        private string m_stateName = "";
        private float m_stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_controller; set => m_controller = value; }
        public float speed { get => m_speed; set => m_speed = value; }
        public AnimatorCullingMode cullingMode { get => m_cullingMode; set => m_cullingMode = value; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        /// <summary>Name of the state last played (stand-in only).</summary>
        public string currentStateName => m_stateName;

        public static int StringToHash(string name)
        {
            return (int)Crc32.Compute(name ?? "");
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => m_bools[id] = false;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_bools.TryGetValue(id, out bool value) && value;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => m_integers[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_integers.TryGetValue(id, out int value) ? value : 0;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => m_floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_floats.TryGetValue(id, out float value) ? value : 0f;

        /// <summary>Moves the value towards <paramref name="value"/>, closing about 63% of the gap per <paramref name="dampTime"/>.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) =>
            SetFloat(StringToHash(name), value, dampTime, deltaTime);

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            float blend = dampTime > 0f ? 1f - (float)Math.Exp(-deltaTime / dampTime) : 1f;
            m_floats[id] = current + (value - current) * blend;
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            m_stateName = stateName ?? "";
            m_stateTime = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) =>
            Play(stateName, -1, 0f);

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTime = 0f) =>
            Play(stateName, layer, normalizedTime);

        /// <summary>Advances the current state by deltaTime * speed.</summary>
        public void Update(float deltaTime)
        {
            m_stateTime += deltaTime * m_speed;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo
            {
                m_shortNameHash = StringToHash(m_stateName),
                m_fullPathHash = StringToHash("Base Layer." + m_stateName),
                m_normalizedTime = m_stateTime / StateLength,
                m_length = StateLength,
                m_speed = m_speed
            };
        }
    }

    /// <summary>CRC-32 (IEEE), used for stable hashes and PNG chunks.</summary>
    internal static class Crc32
    {
        private static readonly uint[] s_table = BuildTable();

        public static uint Compute(string text)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(text))
            {
                crc = Update(crc, b);
            }
            return crc ^ 0xFFFFFFFFu;
        }

        public static uint Update(uint crc, byte value)
        {
            return s_table[(crc ^ value) & 0xFF] ^ (crc >> 8);
        }

        private static uint[] BuildTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
