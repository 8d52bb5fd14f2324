// Stand-in for UnityEngine (math): Rect — an axis-aligned 2D rectangle (x, y, width, height).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMin { get => Math.Min(x, x + width); set { float oldxmax = xMax; x = value; width = oldxmax - x; } }
        public float yMin { get => Math.Min(y, y + height); set { float oldymax = yMax; y = value; height = oldymax - y; } }
        public float xMax { get => Math.Max(x, x + width); set { width = value - x; } }
        public float yMax { get => Math.Max(y, y + height); set { height = value - y; } }

        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);

        public bool Equals(Rect other) => this == other;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
        }
    }
}
