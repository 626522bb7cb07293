// Stand-in of Unity's UnityEngine.Time: frame time advanced by EngineLoop.Step (simulated, deterministic).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            // deltaTime has no maximumDeltaTime cap here, unlike Unity, which clamps long frames.
            deltaTime = dt * timeScale;
            s_Time += deltaTime;
        }

        internal static void ResetState()
        {
            s_Time = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
