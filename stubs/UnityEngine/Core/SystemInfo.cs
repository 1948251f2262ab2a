// Stand-in for UnityEngine (Unity engine): SystemInfo.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        internal static string deviceId = "standin-device-0001";

        public static string deviceUniqueIdentifier
        {
            get { return deviceId; }
        }
    }
}
