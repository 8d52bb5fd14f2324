using System;
using UnityEngine;

namespace Pelnevia.Downhill.Vehicle
{
    /// <summary>
    /// Per-bike tuning: tyre grip and the speed curves of turning, acceleration and braking.
    /// </summary>
    [Serializable]
    public class LocomotionParameter
    {
        [SerializeField]
        private float m_grip = 0.8f;

        /// <summary>
        /// A sum of velocity changes over the last steps above this crashes the bike.
        /// </summary>
        [SerializeField]
        private float m_impactTolerance = 1f;

        [SerializeField]
        private AnimationCurve m_turnRateBySpeed = default;

        [SerializeField]
        private AnimationCurve m_accelerationBySpeed = default;

        [SerializeField]
        private AnimationCurve m_brakingBySpeed = default;

        /// <summary>
        /// Tyre grip factor by the sliding speed of the tyre.
        /// </summary>
        [SerializeField]
        private AnimationCurve m_tyreGripBySlide = default;

        public float Grip => m_grip;

        public float ImpactTolerance => m_impactTolerance;

        public float GetTurnRate(float speed)
        {
            return m_turnRateBySpeed.Evaluate(speed);
        }

        public float GetAcceleration(float speed)
        {
            return m_accelerationBySpeed.Evaluate(speed);
        }

        public float GetBraking(float speed)
        {
            return m_brakingBySpeed.Evaluate(speed);
        }

        public float GetTyreGrip(float slideSpeed)
        {
            return m_tyreGripBySlide.Evaluate(slideSpeed);
        }
    }
}
