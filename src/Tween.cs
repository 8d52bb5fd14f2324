using System;

/// <summary>
/// A running float animation made by TweenFactory: it moves a value from its start to its end
/// value over its duration along an ease curve, hands each step to its setter and calls its
/// completion callback at the end. Passing a tween back to TweenFactory restarts it in place.
/// (The game's own tween, not DOTween's.)
/// </summary>
public class Tween
{
    internal float from;
    internal float to;
    internal float duration;
    internal float elapsed;
    internal Action<float> setter;
    internal Action onComplete;
    internal EaseCurves ease;
    internal bool active;

    /// <summary>
    /// The value at the current progress.
    /// </summary>
    internal float Value
    {
        get
        {
            float t = duration > 0f ? elapsed / duration : 1f;
            if (t > 1f)
            {
                t = 1f;
            }
            return from + (to - from) * Pelnevia.Utils.MathematicalFunctions.EaseFunctions.Evaluate(ease, t);
        }
    }
}
