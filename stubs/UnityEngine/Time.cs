// Stands in for the engine's UnityEngine.Time (frame clock, set by EngineDriver.Frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }
}
