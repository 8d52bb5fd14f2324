// Stand-in for UnityEngine (math): Random — a seedable xorshift128 generator, as Unity's. It starts from a
// fixed seed and is re-seeded on EngineLoop.OnReset, so runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Random
    {
        public const int DefaultSeed = 0;

        private static uint s_x, s_y, s_z, s_w;

        static Random()
        {
            InitState(DefaultSeed);
            EngineLoop.OnReset += () => InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            s_x = (uint)seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s_x ^ (s_x << 11);
            s_x = s_y;
            s_y = s_z;
            s_z = s_w;
            s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
            return s_w;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max); min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (max > min)
            {
                return min + (int)(Next() % (uint)(max - min));
            }
            return min - (int)(Next() % (uint)(min - max));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);
    }
}
