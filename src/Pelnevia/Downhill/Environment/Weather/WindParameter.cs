/*
 * Wind settings that can be blended component by component.
 */
using System;
using UnityEngine;

namespace Pelnevia.Downhill.Environment.Weather {
    [Serializable]
    public struct WindParameter {
        public float   windStrength;
        public float   windDirection;
        public float   windVariationAmplitude;
        public float   windVariationFrequency;

        /// <summary>
        /// t is clamped to 0..1, so t = 0.25 between strengths 0 and 8 gives 2. Direction is
        /// blended as a plain number, so 350 and 10 at t = 0.5 give 180.
        /// </summary>
        public static WindParameter Lerp(WindParameter a, WindParameter b, float t) {
            var result               = new WindParameter();

            var lerp_t = Mathf.Clamp01(t);
            var lerpInv_t = 1f - lerp_t;

            result.windStrength = a.windStrength * lerpInv_t + b.windStrength * lerp_t;
            result.windDirection = a.windDirection * lerpInv_t + b.windDirection * lerp_t;
            result.windVariationAmplitude = a.windVariationAmplitude * lerpInv_t + b.windVariationAmplitude * lerp_t;
            result.windVariationFrequency = a.windVariationFrequency * lerpInv_t + b.windVariationFrequency * lerp_t;

            return result;
        }
    }
}
