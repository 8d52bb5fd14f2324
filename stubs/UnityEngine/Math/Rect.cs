// Stand-in for UnityEngine (math): Rect — an axis-aligned 2D rectangle (x, y, width, height).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        /// <summary>
        /// Unity returns x and x + width as they are, but these order them, so negative widths or
        /// heights give different results.
        /// </summary>
        public float xMin { get => Math.Min(x, x + width); set { float oldxmax = xMax; x = value; width = oldxmax - x; } }
        public float yMin { get => Math.Min(y, y + height); set { float oldymax = yMax; y = value; height = oldymax - y; } }
        public float xMax { get => Math.Max(x, x + width); set { width = value - x; } }
        public float yMax { get => Math.Max(y, y + height); set { height = value - y; } }
    }
}
