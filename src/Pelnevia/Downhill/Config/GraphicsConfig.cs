/*
 * Holds four serialized bundles of rendering settings, each grouping shadow, antialiasing, depth
 * of field, ambient occlusion and particle options, and GetQualityLevel maps a BoostLevel to one
 * of them.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Pelnevia.Downhill.Config
{
    [CreateAssetMenu(
        fileName = "newGraphicsConfig",
        menuName = "Pelnevia Industries/Config/Graphics Configuration",
        order = 73
    )]
    public class GraphicsConfig : ScriptableObject
    {
        /// <summary>
        /// The nested structs are marked Serializable so Unity shows and saves them inside the
        /// asset.
        /// </summary>
        [System.Serializable]
        public struct QualityLevelCollection
        {
            public ShadowSettings shadows;
            public AntiAliasingSettings antialiasing;
            public DOFSettings dof;
            public AOSettings ao;
            public ParticleSettings particles;
        }

        [System.Serializable]
        public struct ShadowSettings
        {
            public ShadowQuality quality;
            public float distance;
            public int cascades;
            public ShadowResolution resolution;
        }

        [System.Serializable]
        public struct AntiAliasingSettings
        {
            public PostProcessLayer.Antialiasing mode;
        }

        [System.Serializable]
        public struct DOFSettings
        {
            public float aperture;
            public float focalLength;
            public KernelSize maxBlurSize;
        }

        [System.Serializable]
        public struct AOSettings
        {
            public AmbientOcclusionMode mode;
            public float intensity;
            public float radius;
            public AmbientOcclusionQuality quality;
        }

        // This will control some particle params (e.g. raycast budget)
        [System.Serializable]
        public struct ParticleSettings
        {
            public int rayCastBudget;
            public bool softParticles;
        }

        [SerializeField]
        QualityLevelCollection Off;

        [SerializeField]
        QualityLevelCollection Low;

        [SerializeField]
        QualityLevelCollection Medium;

        [SerializeField]
        QualityLevelCollection High;

        /// <summary>
        /// Maps None to Off, Light to Low, Strong to Medium and Extreme to High; any other value,
        /// such as an out-of-range cast, throws NotImplementedException. The bundle is a struct, so
        /// callers get a copy and edits to it leave the asset unchanged.
        /// </summary>
        public QualityLevelCollection GetQualityLevel(BoostLevel quality)
        {
            switch (quality)
            {
                case BoostLevel.None:
                    return Off;
                case BoostLevel.Light:
                    return Low;
                case BoostLevel.Strong:
                    return Medium;
                case BoostLevel.Extreme:
                    return High;
                default:
                    throw new System.NotImplementedException("Unknown quality tier!");
            }
        }
    }
}
