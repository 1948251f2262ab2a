// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetTitleDataRequest and GetTitleDataResult.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    [Serializable]
    public partial class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }
}
