// Stand-in host control (namespace StandIn) for CF2Input: the axes, buttons and keys a player would use.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static partial class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<string> heldButtons = new List<string>();
        private static readonly Dictionary<string, int> buttonDownFrames = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> buttonUpFrames = new Dictionary<string, int>();
        private static readonly List<KeyCode> held = new List<KeyCode>();
        private static readonly Dictionary<KeyCode, int> downFrames = new Dictionary<KeyCode, int>();

        static Input()
        {
            Engine.OnReset += () =>
            {
                axes.Clear();
                heldButtons.Clear();
                buttonDownFrames.Clear();
                buttonUpFrames.Clear();
                held.Clear();
                downFrames.Clear();
            };
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // GetButtonDown is true during the next frame.
        public static void SetButton(string buttonName, bool down)
        {
            if (down == heldButtons.Contains(buttonName)) return;
            if (down)
            {
                heldButtons.Add(buttonName);
                Engine.Post(() => buttonDownFrames[buttonName] = Time.frameCount);
            }
            else
            {
                heldButtons.Remove(buttonName);
                Engine.Post(() => buttonUpFrames[buttonName] = Time.frameCount);
            }
        }

        // A press shows in GetKeyDown during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                held.Remove(key);
                return;
            }
            if (held.Contains(key)) return;
            held.Add(key);
            Engine.Post(() => downFrames[key] = Time.frameCount);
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

        internal static bool KeyDown(KeyCode key)
        {
            int frame;
            return downFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
    }
}
