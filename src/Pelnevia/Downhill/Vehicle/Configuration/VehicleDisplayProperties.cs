/*
 * Serializable set of six vehicle ratings, each an integer that the inspector limits to 0 to 6.
 */
using System;
using UnityEngine;

namespace Pelnevia.Downhill.Vehicle.Configuration
{
    [Serializable()]
    public struct VehicleDisplayProperties
    {
        /// <summary>
        /// Shared bounds for every rating's inspector slider; Range only limits editing in the
        /// inspector, not values set in code.
        /// </summary>
        public const int MIN_VALUE = 0;
        public const int MAX_VALUE = 6;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_stability;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_agility;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_sprinting;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_jumping;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_acceleration;

        [Range(MIN_VALUE, MAX_VALUE)]
        public int m_grip;


    }
}
