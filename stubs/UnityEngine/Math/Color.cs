// Stand-in for UnityEngine (Unity engine): Color — the colours are passed around, never read.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct Color
    {
        public static Color red { get { return new Color(); } }
        public static Color green { get { return new Color(); } }
        public static Color white { get { return new Color(); } }
    }
}
