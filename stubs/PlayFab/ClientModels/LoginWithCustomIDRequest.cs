// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): LoginWithCustomIDRequest (log in with a custom id such as the device id).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }
}
