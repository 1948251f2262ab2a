// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetUserDataRequest and GetUserDataResult (the caller's user data and read-only user data).
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetUserDataRequest
    {
    }

    [Serializable]
    public partial class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }
}
