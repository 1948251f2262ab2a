// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetPhotonAuthenticationTokenRequest and GetPhotonAuthenticationTokenResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetPhotonAuthenticationTokenRequest
    {
        public string PhotonApplicationId;
    }

    [Serializable]
    public partial class GetPhotonAuthenticationTokenResult
    {
        public string PhotonCustomAuthenticationToken;
    }
}
