// Stand-in for UnityEngine (engine): RenderSettings, FogMode. A plain holder of the scene's
// ambient and fog settings.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        static RenderSettings()
        {
            Clear();
            EngineLoop.OnReset += Clear;
        }

        private static void Clear()
        {
            ambientMode = AmbientMode.Skybox;
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
            ambientEquatorColor = new Color(0.114f, 0.125f, 0.133f, 1f);
            ambientGroundColor = new Color(0.047f, 0.043f, 0.035f, 1f);
            fog = false;
            fogMode = FogMode.ExponentialSquared;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }

        public static AmbientMode ambientMode { get; set; }

        public static Color ambientSkyColor { get; set; }

        public static Color ambientEquatorColor { get; set; }

        public static Color ambientGroundColor { get; set; }

        public static bool fog { get; set; }

        public static FogMode fogMode { get; set; }

        public static Color fogColor { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; }
    }
}
