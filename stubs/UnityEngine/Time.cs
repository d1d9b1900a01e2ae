// Stand-in for the Unity engine (UnityEngine.Time): the clock, advanced only by PlayerLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double exactTime;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)exactTime; } }
        /// <summary>
        /// Takes any value here, unlike Unity, which rejects a scale outside 0 to 100.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
