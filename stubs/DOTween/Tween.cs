// Stand-in for DOTween (third-party asset): Tween, Tweener, TweenCallback, the settings extensions
// (SetEase, OnComplete) and the manager that advances every tween once per frame, after LateUpdate, by
// the scaled frame time. As in DOTween, a tween reads its start value when it first updates (so tweens
// started in the same frame chain in creation order), a 0-duration tween completes at its first
// update, OnComplete runs when the time is up, and a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease easeType = Ease.Unset;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool started;
        internal bool active = true;

        /// <summary>Reads the start value (at the first update).</summary>
        internal abstract void Startup();

        internal abstract void ApplyProgress(float easedProgress);

        internal void Advance(float deltaTime)
        {
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
            {
                active = false;
                return;
            }

            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                elapsed += deltaTime;
                float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
                ApplyProgress(EaseFunctions.Evaluate(easeType, t));
                if (t < 1f)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // DOTween's safe mode: a tween whose target fails is killed with a warning.
                Debug.LogWarning("DOTween: a tween was killed because its target failed: " + e.Message);
                active = false;
                return;
            }

            active = false;
            if (onComplete != null)
            {
                try
                {
                    onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogError("DOTween: an error inside an OnComplete callback: " + e);
                }
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> m_setup;
        private Action<float> m_apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            m_setup = setup;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            m_apply = m_setup();
        }

        internal override void ApplyProgress(float easedProgress)
        {
            m_apply(easedProgress);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.AfterLateUpdate += () => Update(Time.deltaTime);
            EngineLoop.OnReset += () => s_tweens.Clear();
        }

        internal static void Add(Tween tween)
        {
            s_tweens.Add(tween);
        }

        /// <summary>Advances the tweens that existed when the update began, in creation order.</summary>
        private static void Update(float deltaTime)
        {
            Tween[] running = s_tweens.ToArray();
            foreach (Tween tween in running)
            {
                if (tween.active)
                {
                    tween.Advance(deltaTime);
                }
            }
            s_tweens.RemoveAll(t => !t.active);
        }
    }
}
