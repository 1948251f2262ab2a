// Stand-in for UnityEngine (Unity engine): Screen and Resolution (a fixed 1920x1080 display).
namespace UnityEngine
{
    public partial struct Resolution
    {
        public int width;
        public int height;
    }

    public static partial class Screen
    {
        private static readonly Resolution[] available =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static int width = 1920;
        public static int height = 1080;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static Resolution[] resolutions
        {
            get { return (Resolution[])available.Clone(); }
        }

        /// <summary>
        /// Ignores fullscreen and sets the size at once; Unity applies a resolution change when the
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Clear()
        {
            width = 1920;
            height = 1080;
        }
    }
}
