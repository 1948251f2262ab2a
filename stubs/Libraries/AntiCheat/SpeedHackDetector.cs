// Stand-in for CodeStage.AntiCheat.Detectors (Anti-Cheat Toolkit): SpeedHackDetector — watches for a sped-up game
// clock. The stand-in's clock is the engine's own, so it never detects anything and never calls back.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public partial class SpeedHackDetector
    {
        // The callback of the running detection (kept, never called).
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
