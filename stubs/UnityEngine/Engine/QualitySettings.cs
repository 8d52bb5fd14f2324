// Stand-in for UnityEngine (engine): QualitySettings, ShadowQuality, ShadowResolution,
// ShadowProjection, AnisotropicFiltering. A plain holder: every setting keeps what was set.
using System;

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
        High = 2,
        VeryHigh = 3
    }

    public enum ShadowProjection
    {
        CloseFit = 0,
        StableFit = 1
    }

    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public static class QualitySettings
    {
        private static readonly string[] s_names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_level;

        static QualitySettings()
        {
            Clear();
            EngineLoop.OnReset += Clear;
        }

        private static void Clear()
        {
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

        public static string[] names => (string[])s_names.Clone();

        public static int GetQualityLevel()
        {
            return s_level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_level = Math.Clamp(index, 0, s_names.Length - 1);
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
