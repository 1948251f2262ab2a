// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): RegisterPlayFabUserRequest and RegisterPlayFabUserResult (create a username/password account).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class RegisterPlayFabUserRequest : PlayFabRequestCommon
    {
        public string Username;
        public string Password;
        public string DisplayName;
        /// <summary>True asks for an email too; this request has none, so only false (or unset) can register.</summary>
        public bool? RequireBothUsernameAndEmail;
    }

    [Serializable]
    public partial class RegisterPlayFabUserResult : PlayFabResultCommon
    {
        public string PlayFabId;
    }
}
