// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): LoginWithPlayFabRequest (log in with username and password).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class LoginWithPlayFabRequest
    {
        public string Username;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }
}
