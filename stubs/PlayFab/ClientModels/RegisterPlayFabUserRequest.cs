// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): RegisterPlayFabUserRequest and RegisterPlayFabUserResult (create a username/password account).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class RegisterPlayFabUserRequest
    {
        public string Username;
        public string Password;
        public string DisplayName;
        public bool? RequireBothUsernameAndEmail;
    }

    [Serializable]
    public partial class RegisterPlayFabUserResult
    {
    }
}
