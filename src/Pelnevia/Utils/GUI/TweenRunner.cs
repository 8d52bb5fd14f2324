using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Utils.GUI
{
    /// <summary>
    /// The hidden object that advances the running tweens of TweenFactory each frame, on unscaled
    /// time, and completes them at their end.
    /// </summary>
    public class TweenRunner : MonoBehaviour
    {
        private readonly List<Tween> m_tweens = new List<Tween>();
        private readonly List<Tween> m_step = new List<Tween>();

        public void Play(Tween tween)
        {
            tween.active = true;
            if (!m_tweens.Contains(tween))
            {
                m_tweens.Add(tween);
            }
        }

        public void Stop(Tween tween)
        {
            tween.active = false;
            m_tweens.Remove(tween);
        }

        /// <summary>
        /// Hands the value to the tween's setter. False when the setter's object is destroyed or
        /// the setter fails, so the tween has to stop.
        /// </summary>
        public static bool Apply(Tween tween, float value)
        {
            if (tween.setter == null)
            {
                return true;
            }
            if (PersistentHost.IsDestroyedTarget(tween.setter))
            {
                return false;
            }
            try
            {
                tween.setter(value);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        public static void Complete(Tween tween)
        {
            Action onComplete = tween.onComplete;
            if (onComplete == null)
            {
                return;
            }
            if (PersistentHost.IsDestroyedTarget(onComplete))
            {
                return;
            }
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private void Update()
        {
            // A setter or callback may restart or start tweens; they are stepped from the next
            // frame on.
            float deltaTime = Time.unscaledDeltaTime;
            m_step.Clear();
            m_step.AddRange(m_tweens);
            for (int i = 0; i < m_step.Count; i++)
            {
                Tween tween = m_step[i];
                if (!tween.active)
                {
                    continue;
                }
                tween.elapsed += deltaTime;
                bool finished = tween.elapsed >= tween.duration;
                if (!Apply(tween, finished ? tween.to : tween.Value))
                {
                    Stop(tween);
                    continue;
                }
                if (finished)
                {
                    Stop(tween);
                    Complete(tween);
                }
            }
            m_step.Clear();
        }
    }
}
