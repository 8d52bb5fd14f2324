// Stand-in for UnityEngine (math): Color (float RGBA) and Color32 (byte RGBA), with Unity's constants,
// operators, HSV conversion and conversions to/from Vector4 and each other.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        /// <summary>
        /// Unity's Color also has black, magenta, gray and other constants, which this stub lacks.
        /// </summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public float maxColorComponent => Math.Max(Math.Max(r, g), b);

        public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Color LerpUnclamped(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float max = rgbColor.maxColorComponent;
            float min = Math.Min(Math.Min(rgbColor.r, rgbColor.g), rgbColor.b);
            float delta = max - min;
            V = max;
            if (max <= 0f || delta <= 0f)
            {
                H = 0f;
                S = 0f;
                return;
            }
            S = delta / max;
            float h;
            if (rgbColor.r >= max)
            {
                h = (rgbColor.g - rgbColor.b) / delta;
            }
            else if (rgbColor.g >= max)
            {
                h = 2f + (rgbColor.b - rgbColor.r) / delta;
            }
            else
            {
                h = 4f + (rgbColor.r - rgbColor.g) / delta;
            }
            h /= 6f;
            if (h < 0f)
            {
                h += 1f;
            }
            H = h;
        }

        public static Color HSVToRGB(float H, float S, float V) => HSVToRGB(H, S, V, true);

        public static Color HSVToRGB(float H, float S, float V, bool hdr)
        {
            Color c = new Color(V, V, V, 1f);
            if (S == 0f)
            {
                return c;
            }
            float h6 = H * 6f;
            int sector = (int)Math.Floor(h6);
            float f = h6 - sector;
            float p = V * (1f - S);
            float q = V * (1f - S * f);
            float t = V * (1f - S * (1f - f));
            switch (((sector % 6) + 6) % 6)
            {
                case 0: c = new Color(V, t, p); break;
                case 1: c = new Color(q, V, p); break;
                case 2: c = new Color(p, V, t); break;
                case 3: c = new Color(p, q, V); break;
                case 4: c = new Color(t, p, V); break;
                default: c = new Color(V, p, q); break;
            }
            if (!hdr)
            {
                c = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), 1f);
            }
            return c;
        }

        /// <summary>
        /// Only these two operators exist here; Unity also defines subtraction, Color * float,
        /// Color * Color, division, and == and != (which compare approximately), so those
        /// expressions fail to compile against this stub.
        /// </summary>
        public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public static Color operator *(float d, Color a) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);

        /// <summary>
        /// Unity also converts a Vector4 to a Color implicitly; here only the direction from Color
        /// to Vector4 exists.
        /// </summary>
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();

        public override string ToString() => ToString("F3");
        public string ToString(string format)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "RGBA(" + r.ToString(format, c) + ", " + g.ToString(format, c) + ", " + b.ToString(format, c) + ", " + a.ToString(format, c) + ")";
        }
    }

    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        private static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
    }
}
