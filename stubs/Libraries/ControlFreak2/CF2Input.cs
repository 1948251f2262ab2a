// Stand-in for ControlFreak2 (Control Freak 2 touch input): CF2Input, read from StandIn.Input.
using UnityEngine;

namespace ControlFreak2
{
    public static partial class CF2Input
    {
        public static float GetAxis(string axisName)
        {
            return StandIn.Input.Axis(axisName);
        }

        public static bool GetButton(string buttonName)
        {
            return StandIn.Input.Button(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return StandIn.Input.ButtonDown(buttonName);
        }

        // No key is pressed here.
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }
}
