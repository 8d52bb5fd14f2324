/*
 * Completes at once: both callback methods invoke the given action synchronously before returning,
 * with no transition.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class InstantTransition : MonoBehaviour, ICompletionNotifier
{
    public void RemoveCompletionCallback([NotNull] Action onComplete)
    {
        onComplete();
    }

    public void AddCompletionCallback([NotNull] Action onComplete)
    {
        onComplete();
    }
}
