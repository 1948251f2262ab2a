// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): AddOrUpdateContactEmailRequest and AddOrUpdateContactEmailResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class AddOrUpdateContactEmailRequest
    {
        public string EmailAddress;
    }

    [Serializable]
    public partial class AddOrUpdateContactEmailResult
    {
    }
}
