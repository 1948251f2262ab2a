// Stand-in for CodeStage.AntiCheat.Detectors (Anti-Cheat Toolkit): SpeedHackDetector — never detects anything.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public partial class SpeedHackDetector
    {
        private static Action detected;

        public static void StartDetection(Action callback)
        {
            detected = callback;
        }

        public static void StopDetection()
        {
            detected = null;
        }
    }
}
