using System;
using Pelnevia.Utils;
using Pelnevia.Utils.GUI;

/// <summary>
/// Starts the game's float tweens (see Tween). Restart and Animate with an existing tween stop it
/// and run it again with the new values; a duration of 0 applies the end value and completes at
/// once. The start value is applied at once, the rest on the following frames, on unscaled time,
/// so a paused game (GameTime.Pause) does not stop the fades of the menus. Lerp is a linear tween.
/// A tween whose setter belongs to a destroyed object stops.
/// </summary>
public static class TweenFactory
{
    private static TweenRunner s_runner;

    private static TweenRunner Runner
    {
        get
        {
            if (s_runner == null)
            {
                s_runner = PersistentHost.Create<TweenRunner>("TweenRunner");
            }
            return s_runner;
        }
    }

    public static Tween Restart(Tween existing, float from, float to, float duration, Action<float> setter, EaseCurves ease)
    {
        return Start(existing, from, to, duration, setter, null, ease);
    }

    public static Tween Restart(Tween existing, float from, float to, float duration, Action<float> setter, Action onComplete, EaseCurves ease)
    {
        return Start(existing, from, to, duration, setter, onComplete, ease);
    }

    public static Tween Animate(Tween existing, float from, float to, float duration, Action<float> setter, EaseCurves ease)
    {
        return Start(existing, from, to, duration, setter, null, ease);
    }

    public static Tween Animate(Tween existing, float from, float to, float duration, Action<float> setter, Action onComplete, EaseCurves ease)
    {
        return Start(existing, from, to, duration, setter, onComplete, ease);
    }

    public static Tween Animate(float from, float to, float duration, Action<float> setter, EaseCurves ease)
    {
        return Start(null, from, to, duration, setter, null, ease);
    }

    public static Tween Lerp(float from, float to, float duration, Action<float> setter)
    {
        return Start(null, from, to, duration, setter, null, EaseCurves.Linear);
    }

    private static Tween Start(Tween tween, float from, float to, float duration, Action<float> setter, Action onComplete, EaseCurves ease)
    {
        if (tween == null)
        {
            tween = new Tween();
        }
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.setter = setter;
        tween.onComplete = onComplete;
        tween.ease = ease;

        if (duration <= 0f)
        {
            Runner.Stop(tween);
            TweenRunner.Apply(tween, to);
            TweenRunner.Complete(tween);
            return tween;
        }

        if (TweenRunner.Apply(tween, from))
        {
            Runner.Play(tween);
        }
        else
        {
            Runner.Stop(tween);
        }
        return tween;
    }
}
