// Stand-in for UnityEngine.Time: frame and fixed-step time, scaled by timeScale, advanced by the host.
namespace UnityEngine
{
    /// <summary>
    /// time, frameCount and unscaledDeltaTime are writable fields here, while Unity exposes them as
    /// read-only properties.
    /// </summary>
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        internal static float fixedAccumulator;

        public static float time;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime;
        public static int frameCount;
        public static float timeSinceLevelLoad;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }
    }
}
