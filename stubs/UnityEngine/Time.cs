// Stands in for the Unity engine: UnityEngine.Time. Each Engine.Step is a frame of exactly 1/60 s;
// timeScale scales deltaTime and time, not the unscaled ones.
namespace UnityEngine
{
    public static class Time
    {
        internal const float frameStep = 1f / 60f;
        internal static double now, unscaledNow;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount { get; private set; }

        internal static void NextFrame()
        {
            frameCount++;
            unscaledDeltaTime = frameStep;
            deltaTime = frameStep * timeScale;
            now += deltaTime;
            unscaledNow += frameStep;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
