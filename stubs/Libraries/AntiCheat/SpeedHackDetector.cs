// Stand-in for CodeStage.AntiCheat.Detectors (Anti-Cheat Toolkit): SpeedHackDetector — never detects anything.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public partial class SpeedHackDetector
    {
        public static void StartDetection(Action callback)
        {
        }

        public static void StopDetection()
        {
        }
    }
}
