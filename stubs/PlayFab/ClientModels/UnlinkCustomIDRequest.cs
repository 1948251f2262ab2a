// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): UnlinkCustomIDRequest and UnlinkCustomIDResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class UnlinkCustomIDRequest
    {
        public string CustomId;
    }

    [Serializable]
    public partial class UnlinkCustomIDResult
    {
    }
}
