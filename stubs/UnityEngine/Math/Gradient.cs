// Stand-in for UnityEngine (math): Gradient, GradientColorKey, GradientAlphaKey and GradientMode — colour and
// alpha keys evaluated separately, blended linearly (or held with Fixed), as Unity does.
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// colorKeys and alphaKeys are plain public fields here, so changing an element of either
        /// array changes the gradient at once; in Unity they are properties that return copies of
        /// the key arrays.
        /// </summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode = GradientMode.Blend;

        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                int n = colorKeys.Length;
                Sample(n, i => colorKeys[i].time, time, out int lo, out int hi, out float t);
                c = mode == GradientMode.Fixed ? colorKeys[hi].color : Color.LerpUnclamped(colorKeys[lo].color, colorKeys[hi].color, t);
            }
            float a = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                int n = alphaKeys.Length;
                Sample(n, i => alphaKeys[i].time, time, out int lo, out int hi, out float t);
                a = mode == GradientMode.Fixed ? alphaKeys[hi].alpha : Mathf.LerpUnclamped(alphaKeys[lo].alpha, alphaKeys[hi].alpha, t);
            }
            return new Color(c.r, c.g, c.b, a);
        }

        /// <summary>Finds the keys around time and the blend factor between them.</summary>
        private static void Sample(int count, Func<int, float> timeOf, float time, out int lo, out int hi, out float t)
        {
            lo = 0;
            hi = 0;
            t = 0f;
            if (time <= timeOf(0))
            {
                return;
            }
            if (time >= timeOf(count - 1))
            {
                lo = hi = count - 1;
                return;
            }
            hi = 1;
            while (hi < count - 1 && timeOf(hi) < time)
            {
                hi++;
            }
            lo = hi - 1;
            float span = timeOf(hi) - timeOf(lo);
            t = span > 0f ? (time - timeOf(lo)) / span : 0f;
        }
    }
}
