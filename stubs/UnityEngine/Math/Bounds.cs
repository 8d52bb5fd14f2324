// Stand-in for UnityEngine (math): Bounds — an axis-aligned box (center and extents).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
        public Vector3 max { get => center + extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5f;
            center = min + extents;
        }

        /// <summary>
        /// Only the point overload exists here; Unity's Bounds also has Encapsulate(Bounds),
        /// Expand, Contains and Intersects.
        /// </summary>
        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        /// <summary>The point of the box nearest to point (point itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
        }

        /// <summary>Ray against the box [lo, hi]; tEnter may be negative when the origin is inside.</summary>
        internal static bool IntersectSlabs(Vector3 origin, Vector3 dir, Vector3 lo, Vector3 hi, out float tEnter, out float tExit, out int enterAxis)
        {
            tEnter = float.NegativeInfinity;
            tExit = float.PositiveInfinity;
            enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = dir[i];
                if (Math.Abs(d) < 1E-12f)
                {
                    if (o < lo[i] || o > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o) / d;
                float t2 = (hi[i] - o) / d;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = i;
                }
                if (t2 < tExit)
                {
                    tExit = t2;
                }
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            return tExit >= 0f;
        }
    }
}
