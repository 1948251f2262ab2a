// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetPlayerProfileRequest and GetPlayerProfileResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetPlayerProfileRequest
    {
        public string PlayFabId;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    [Serializable]
    public partial class GetPlayerProfileResult
    {
        public PlayerProfileModel PlayerProfile;
    }
}
