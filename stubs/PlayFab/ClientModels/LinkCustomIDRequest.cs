// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): LinkCustomIDRequest and LinkCustomIDResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class LinkCustomIDRequest
    {
        public string CustomId;
        public bool? ForceLink;
    }

    [Serializable]
    public partial class LinkCustomIDResult
    {
    }
}
