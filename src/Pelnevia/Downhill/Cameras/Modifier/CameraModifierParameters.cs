/*
 * Serializable camera modifier settings: min and max ranges for distance, pitch and vertical
 * shift, plus an absolute flag.
 */
using UnityEngine;

namespace Pelnevia.Downhill.Cameras.Modifier
{
    [System.Serializable()]
    public struct CameraModifierParameters
    {
        /// <summary>
        /// Hidden in the Unity inspector, so it is not set by hand there.
        /// </summary>
        [HideInInspector()]
        public float influence;

        public bool absolute;

        public float distanceMin;

        public float distanceMax;

        public float pitchMin;

        public float pitchMax;

        public float verticalShiftMin;

        public float verticalShiftMax;
    }
}
