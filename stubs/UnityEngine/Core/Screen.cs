// Stand-in for UnityEngine (Unity engine): Screen and Resolution (a fixed 1920x1080 display).
namespace UnityEngine
{
    public partial struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static partial class Screen
    {
        private static readonly Resolution[] available =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static Resolution[] resolutions
        {
            get { return (Resolution[])available.Clone(); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Clear()
        {
            width = 1920;
            height = 1080;
            fullScreen = true;
        }
    }
}
