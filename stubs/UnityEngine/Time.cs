// Stand-in for Unity's Time: game time advanced by the Engine's player loop (1/60 s frames, 0.02 s fixed steps).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 1f / 60f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = FrameLength;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float smoothDeltaTime { get { return FrameLength; } }
        public static float unscaledDeltaTime { get { return FrameLength; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = 0f;
            fixedTime = 0f;
            deltaTime = FrameLength;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
