using UnityEngine;

namespace Pelnevia.Utils.MathematicalFunctions
{
    /// <summary>
    /// The easing formulas: each maps the progress t (0..1) of a tween to the share of the way
    /// from the start to the end value; all give 0 at t = 0 and 1 at t = 1. OutBack overshoots
    /// past 1 before it settles.
    /// </summary>
    public static class EaseFunctions
    {
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(EaseCurves curve, float t)
        {
            switch (curve)
            {
                case EaseCurves.Smooth:
                    return t * t * (3f - 2f * t);
                case EaseCurves.InOutSine:
                    return -(Mathf.Cos(Mathf.PI * t) - 1f) * 0.5f;
                case EaseCurves.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * 0.5f;
                case EaseCurves.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case EaseCurves.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case EaseCurves.InCubic:
                    return t * t * t;
                case EaseCurves.OutBack:
                    float u = t - 1f;
                    return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                default:
                    return t;
            }
        }
    }
}
