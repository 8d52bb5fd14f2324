// Stand-in for UnityEngine (engine): QualitySettings, ShadowQuality, ShadowResolution,
// ShadowProjection, AnisotropicFiltering. A plain holder: every setting keeps what was set.

namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2
    }

    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2
    }

    public enum ShadowProjection
    {
        StableFit = 1
    }

    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1
    }

    public static class QualitySettings
    {
        private static int s_level;

        static QualitySettings()
        {
            Clear();
            EngineLoop.OnReset += Clear;
        }

        private static void Clear()
        {
            // GetQualityLevel gives 3 until a reset, since nothing else writes this field. In
            // Unity it names the active level of the project's quality list.
            s_level = 3;
            vSyncCount = 1;
            anisotropicFiltering = AnisotropicFiltering.Enable;
            shadows = ShadowQuality.All;
            shadowDistance = 150f;
            shadowCascades = 4;
            shadowResolution = ShadowResolution.High;
            shadowProjection = ShadowProjection.StableFit;
            particleRaycastBudget = 1024;
            softParticles = true;
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }

        public static int vSyncCount { get; set; }

        public static AnisotropicFiltering anisotropicFiltering { get; set; }

        public static ShadowQuality shadows { get; set; }

        public static float shadowDistance { get; set; }

        public static int shadowCascades { get; set; }

        public static ShadowResolution shadowResolution { get; set; }

        public static ShadowProjection shadowProjection { get; set; }

        public static int particleRaycastBudget { get; set; }

        public static bool softParticles { get; set; }
    }
}
