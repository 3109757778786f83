// Stand-in for the engine's Time: simulated clocks that EngineHost advances by a fixed step a frame.
namespace UnityEngine
{
    /// <summary>
    /// Advance adds each step to the unscaled clock and step times timeScale to the scaled clock,
    /// counting one frame.
    /// </summary>
    public static class Time
    {
        private static double _time;
        private static double _unscaledTime;
        private static double _levelLoadTime;

        static Time()
        {
            ResetClocks();
        }

        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime { get; private set; }

        public static float fixedTime
        {
            get { return (float)_time; }
        }

        public static float fixedDeltaTime { get; set; }

        public static float unscaledTime
        {
            get { return (float)_unscaledTime; }
        }

        public static float unscaledDeltaTime { get; private set; }

        public static float realtimeSinceStartup
        {
            // Simulated time here, unlike Unity's, which reads the real clock.
            get { return (float)_unscaledTime; }
        }

        public static int frameCount { get; private set; }

        /// <summary>Seconds since the last scene load began.</summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)(_time - _levelLoadTime); }
        }

        public static float timeScale { get; set; }

        internal static void ResetClocks()
        {
            _time = _unscaledTime = _levelLoadTime = 0d;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = EngineHost.FrameStep;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void MarkLevelLoad()
        {
            _levelLoadTime = _time;
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            _unscaledTime += step;
            _time += deltaTime;
            frameCount++;
        }
    }
}
