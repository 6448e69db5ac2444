// Stand-in for the Unity engine (UnityEngine): Time, advanced by Engine.Step (scaled by timeScale) and reset by Engine.Reset.
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that timers compare exactly over long runs.
        internal static double now, unscaledNow;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float realDeltaTime)
        {
            unscaledDeltaTime = realDeltaTime;
            deltaTime = realDeltaTime * timeScale;
            now += deltaTime;
            unscaledNow += realDeltaTime;
        }

        internal static void ResetState()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
