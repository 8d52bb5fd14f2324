// Stand-in for UnityEngine (engine core): Time. Deterministic: every frame lasts EngineLoop.FrameTime
// (1/60 s) of unscaled time and of game time; fixed steps of fixedDeltaTime
// follow game time. Inside FixedUpdate, time and deltaTime report the fixed step's values, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_levelLoadTime;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;
        private static float s_fixedDeltaTime = 0.02f;

        public static float time
        {
            get { return (float)(s_inFixedStep ? s_fixedTime : s_time); }
        }

        /// <summary>Game time since the last non-additive scene load finished.</summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)(s_time - s_levelLoadTime); }
        }

        public static float deltaTime
        {
            get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_frameCount == 0 ? 0f : EngineLoop.FrameTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        internal static void Reset()
        {
            s_time = 0;
            s_levelLoadTime = 0;
            s_unscaledTime = 0;
            s_fixedTime = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            s_fixedDeltaTime = 0.02f;
        }

        /// <summary>Starts a new frame: advances the frame counter and both clocks by one frame.</summary>
        internal static void BeginFrame()
        {
            s_frameCount++;
            s_deltaTime = EngineLoop.FrameTime;
            s_time += s_deltaTime;
            s_unscaledTime += EngineLoop.FrameTime;
        }
    }
}
