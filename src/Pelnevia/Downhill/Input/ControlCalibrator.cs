using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnevia.Downhill.Input
{
    /// <summary>
    /// Sits on the steering touch area and completes once the player has used it for the first
    /// time; then it runs the registered callbacks.
    /// </summary>
    public class ControlCalibrator : MonoBehaviour
    {
        private readonly List<Action> m_callbacks = new List<Action>();
        private readonly List<bool> m_callOnce = new List<bool>();
        private SteerInput m_steerInput;
        private bool m_isCompleted;

        /// <param name="callback">Runs when the calibration completes.</param>
        /// <param name="callIfCompleted">Also runs at once when the calibration has already completed.</param>
        /// <param name="callOnce">Is removed after its first call.</param>
        public void RegisterCallback(Action callback, bool callIfCompleted, bool callOnce)
        {
            if (m_isCompleted && callIfCompleted)
            {
                callback();
                if (callOnce)
                {
                    return;
                }
            }

            m_callbacks.Add(callback);
            m_callOnce.Add(callOnce);
        }

        private void Awake()
        {
            m_steerInput = GetComponent<SteerInput>();
        }

        private void Update()
        {
            if (m_isCompleted || m_steerInput == null || !m_steerInput.IsActive())
            {
                return;
            }

            m_isCompleted = true;
            Action[] callbacks = m_callbacks.ToArray();
            for (int i = m_callOnce.Count - 1; i >= 0; i--)
            {
                if (m_callOnce[i])
                {
                    m_callbacks.RemoveAt(i);
                    m_callOnce.RemoveAt(i);
                }
            }

            for (int i = 0; i < callbacks.Length; i++)
            {
                callbacks[i]();
            }
        }
    }
}
