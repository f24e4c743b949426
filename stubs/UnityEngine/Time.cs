// Part of the Unity engine stand-in: frame time, advanced only by EngineLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        private static double smTime;
        private static float smDeltaTime;
        private static int smFrameCount;

        /// <summary>
        /// Seconds of frame time since the start. Kept as a double inside so long runs stay exact.
        /// </summary>
        public static float time => (float)smTime;

        public static float deltaTime => smDeltaTime;

        public static float unscaledDeltaTime => smDeltaTime;

        public static float unscaledTime => (float)smTime;

        /// <summary>
        /// Driven by frames too, not by the wall clock, so runs repeat exactly.
        /// </summary>
        public static float realtimeSinceStartup => (float)smTime;

        public static int frameCount => smFrameCount;

        internal static double PreciseTime => smTime;

        internal static void Advance(float deltaTime)
        {
            smFrameCount++;
            smDeltaTime = deltaTime;
            smTime += deltaTime;
        }
    }
}
