// Stand-in host control (namespace StandIn) for CF2Input: the axes and buttons a player would use.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static partial class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<string> heldButtons = new List<string>();
        private static readonly Dictionary<string, int> buttonDownFrames = new Dictionary<string, int>();

        static Input()
        {
            Engine.OnReset += () =>
            {
                axes.Clear();
                heldButtons.Clear();
                buttonDownFrames.Clear();
            };
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // GetButtonDown is true during the next frame.
        public static void SetButton(string buttonName, bool down)
        {
            // Setting a button that is already held, or releasing one that is already up, changes
            // nothing, so holding a button down never registers a second press.
            if (down == heldButtons.Contains(buttonName)) return;
            if (down)
            {
                heldButtons.Add(buttonName);
                Engine.Post(() => buttonDownFrames[buttonName] = Time.frameCount);
            }
            else
            {
                heldButtons.Remove(buttonName);
            }
        }

        internal static float Axis(string axisName)
        {
            float value;
            return axisName != null && axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static bool Button(string buttonName)
        {
            return heldButtons.Contains(buttonName);
        }

        internal static bool ButtonDown(string buttonName)
        {
            int frame;
            return buttonName != null && buttonDownFrames.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }
    }
}
