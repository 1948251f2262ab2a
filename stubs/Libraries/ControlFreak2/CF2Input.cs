// Stand-in for ControlFreak2 (Control Freak 2 touch input): CF2Input — reads the axes, buttons and keys the host sets
// through StandIn.Input.
using UnityEngine;

namespace ControlFreak2
{
    public static partial class CF2Input
    {
        public static float GetAxis(string axisName)
        {
            return StandIn.Input.Axis(axisName);
        }

        // True while the button is held.
        public static bool GetButton(string buttonName)
        {
            return StandIn.Input.Button(buttonName);
        }

        // True during the first frame after the button went down.
        public static bool GetButtonDown(string buttonName)
        {
            return StandIn.Input.ButtonDown(buttonName);
        }

        // True during the first frame after the button was released.
        public static bool GetButtonUp(string buttonName)
        {
            return StandIn.Input.ButtonUp(buttonName);
        }

        // True during the first frame after the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            return StandIn.Input.KeyDown(key);
        }
    }
}
