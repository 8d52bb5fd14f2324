// Stand-in for DOTween (third-party asset): the Ease enum (DOTween's full list, in its order, since
// fields of this type are serialized) and the easing formulas. Unset stands for DOTween's default
// ease, OutQuad. The Flash family and INTERNAL_Custom are not computed here and run linear.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    internal static class EaseFunctions
    {
        /// <summary>
        /// Fixed overshoot for the Back eases. It equals DOTween's default, but this stub takes no
        /// overshoot from SetEase, unlike DOTween, whose SetEase can pass a different one.
        /// </summary>
        private const float Overshoot = 1.70158f;

        /// <summary>Eased progress for a linear progress t in 0..1 (may leave 0..1 for Back and Elastic).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.Unset:
                case Ease.OutQuad: return (float)(1 - (1 - x) * (1 - x));
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)(x * x);
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.InQuart: return (float)Math.Pow(x, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(1 - x, 4));
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
                case Ease.InQuint: return (float)Math.Pow(x, 5);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - x, 5));
                case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
                case Ease.InExpo: return (float)(x <= 0 ? 0 : Math.Pow(2, 10 * x - 10));
                case Ease.OutExpo: return (float)(x >= 1 ? 1 : 1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x <= 0) return 0f;
                    if (x >= 1) return 1f;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    double k = 2 * Math.PI / 4.5;
                    return (float)(x < 0.5
                        ? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * k)) / 2
                        : Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * k) / 2 + 1);
                case Ease.InBack: return (float)((Overshoot + 1) * x * x * x - Overshoot * x * x);
                case Ease.OutBack: return (float)(1 + (Overshoot + 1) * Math.Pow(x - 1, 3) + Overshoot * Math.Pow(x - 1, 2));
                case Ease.InOutBack:
                {
                    double c = Overshoot * 1.525;
                    return (float)(x < 0.5
                        ? Math.Pow(2 * x, 2) * ((c + 1) * 2 * x - c) / 2
                        : (Math.Pow(2 * x - 2, 2) * ((c + 1) * (x * 2 - 2) + c) + 2) / 2);
                }
                case Ease.InBounce: return 1f - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce:
                    return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
                case Ease.INTERNAL_Zero: return 1f;
                default: return t;
            }
        }

        private static float OutBounce(double x)
        {
            const double n = 7.5625;
            const double d = 2.75;
            if (x < 1 / d) return (float)(n * x * x);
            if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
            if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }
    }
}
