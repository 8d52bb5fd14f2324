// Stand-in for UnityEngine.Rendering.PostProcessing (Post Processing Stack v2): the effects the
// game configures, DepthOfField, AmbientOcclusion and Vignette, with their enums and parameter
// types.
// Nothing is rendered; the settings keep their values.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Post Processing Stack v2 also has a VeryLarge member, which this stub does not declare.
    /// </summary>
    public enum KernelSize
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }

    public enum AmbientOcclusionMode
    {
        ScalableAmbientObscurance = 0,
        MultiScaleVolumetricObscurance = 1
    }

    /// <summary>
    /// This stub has no Ultra member, unlike Post Processing Stack v2, whose quality enum ends with
    /// Ultra after High.
    /// </summary>
    public enum AmbientOcclusionQuality
    {
        Lowest = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    [Serializable]
    public sealed class KernelSizeParameter : ParameterOverride<KernelSize>
    {
    }

    [Serializable]
    public sealed class AmbientOcclusionModeParameter : ParameterOverride<AmbientOcclusionMode>
    {
    }

    [Serializable]
    public sealed class AmbientOcclusionQualityParameter : ParameterOverride<AmbientOcclusionQuality>
    {
    }

    [Serializable]
    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };

        public FloatParameter aperture = new FloatParameter { value = 5.6f };

        public FloatParameter focalLength = new FloatParameter { value = 50f };

        public KernelSizeParameter kernelSize = new KernelSizeParameter { value = KernelSize.Medium };
    }

    [Serializable]
    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public AmbientOcclusionModeParameter mode = new AmbientOcclusionModeParameter { value = AmbientOcclusionMode.MultiScaleVolumetricObscurance };

        public FloatParameter intensity = new FloatParameter { value = 0f };

        public FloatParameter radius = new FloatParameter { value = 0.25f };

        public AmbientOcclusionQualityParameter quality = new AmbientOcclusionQualityParameter { value = AmbientOcclusionQuality.Medium };
    }

    [Serializable]
    public sealed class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
    }
}
