// Stand-in for the PlayFab client SDK (PlayFab): PlayFabSettings (the device's unique id).
namespace PlayFab
{
    public static partial class PlayFabSettings
    {
        /// <summary>The id of this device (Unity's SystemInfo.deviceUniqueIdentifier), used for device (custom-id) logins.</summary>
        public static string DeviceUniqueIdentifier
        {
            get { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
        }
    }
}
