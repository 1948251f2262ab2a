// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetPlayerCombinedInfoRequestParams (what a login also returns).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserAccountInfo;
    }
}
