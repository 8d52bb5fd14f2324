// Stand-in for UnityEngine (engine): Animator, AnimatorCullingMode. There is no state machine: the
// animator keeps its parameters (floats, bools; a trigger is a bool that SetTrigger sets and
// ResetTrigger clears) and the time of the state last played (Play), which Update(deltaTime)
// advances by deltaTime * speed. Parameter names are hashed with StringToHash (CRC-32, stable).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0
    }

    public class Animator : Behaviour
    {
        /// <summary>Length in seconds given to every state (there are no clips).</summary>
        private const float StateLength = 1f;

        [SerializeField] private float m_speed = 1f;
        [SerializeField] private AnimatorCullingMode m_cullingMode = AnimatorCullingMode.AlwaysAnimate;

        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        private float m_stateTime;

        public float speed { get => m_speed; set => m_speed = value; }
        public AnimatorCullingMode cullingMode { get => m_cullingMode; set => m_cullingMode = value; }

        public static int StringToHash(string name)
        {
            return (int)Crc32.Compute(name ?? "");
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => m_bools[id] = false;

        public void SetBool(int id, bool value) => m_bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_bools.TryGetValue(id, out bool value) && value;

        public void SetFloat(int id, float value) => m_floats[id] = value;

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            m_stateTime = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength;
        }

        /// <summary>Advances the current state by deltaTime * speed.</summary>
        public void Update(float deltaTime)
        {
            m_stateTime += deltaTime * m_speed;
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
