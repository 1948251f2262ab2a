// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetPlayerCombinedInfoResultPayload (what a login returned on request).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
    }
}
