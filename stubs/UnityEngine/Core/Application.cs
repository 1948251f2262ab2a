// Stand-in for UnityEngine (Unity engine): Application.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static partial class Application
    {
        internal static string persistentPath;
        internal static string lastOpenedUrl;
        internal static bool quitRequested;

        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null) persistentPath = Path.Combine(Path.GetTempPath(), "StandIn", "persistent");
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            Console.WriteLine("OpenURL: " + url);
        }

        internal static void Clear()
        {
            lastOpenedUrl = null;
            quitRequested = false;
            targetFrameRate = -1;
            runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
