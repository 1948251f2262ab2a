// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetAccountInfoRequest and GetAccountInfoResult (own account, or another's by username).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetAccountInfoRequest
    {
        public string Username;
    }

    [Serializable]
    public partial class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }
}
