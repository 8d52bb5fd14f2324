/*
 * Logs a message instead of animating and invokes the completion callback at once, so Show and
 * Hide finish synchronously.
 */
using UnityEngine;

public class PlaceholderScreenAnimation : ScreenAnimator
{
    public override void Show(System.Action onComplete)
    {
        Logger.Log("Show Screen Animation here");
        onComplete.Invoke();
    }

    public override void Hide(System.Action onComplete)
    {
        Logger.Log("Hide Screen Animation here");
        onComplete.Invoke();
    }
}
