// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): LoginResult, the answer of every login call.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }
}
