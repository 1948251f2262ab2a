// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): AddUsernamePasswordRequest and AddUsernamePasswordResult (give a device account a username and password).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class AddUsernamePasswordRequest
    {
        public string Username;
        public string Email;
        public string Password;
    }

    [Serializable]
    public partial class AddUsernamePasswordResult
    {
        public string Username;
    }
}
