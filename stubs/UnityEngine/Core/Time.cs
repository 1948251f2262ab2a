// Stand-in for UnityEngine (Unity engine): Time, driven by StandIn.Engine.
namespace UnityEngine
{
    public static partial class Time
    {
        internal static double timeValue;
        internal static double unscaledTimeValue;
        internal static double fixedTimeValue;
        internal static float frameDelta = 1f / 30f;
        internal static bool inFixedStep;

        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return inFixedStep ? (float)fixedTimeValue : (float)timeValue; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        internal static void Clear()
        {
            timeValue = unscaledTimeValue = fixedTimeValue = 0d;
            frameDelta = 0f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
