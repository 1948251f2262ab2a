// Stand-in for UnityEngine (Unity engine): Application.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static partial class Application
    {
        internal static string lastOpenedUrl;

        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            // Fixed at LinuxPlayer here; Unity reports the platform the player is running on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Console.WriteLine("OpenURL: " + url);
        }

        internal static void Clear()
        {
            lastOpenedUrl = null;
            targetFrameRate = -1;
        }
    }
}
