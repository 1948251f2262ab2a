// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): UpdateUserDataRequest and UpdateUserDataResult.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class UpdateUserDataRequest
    {
        /// <summary>Key → value; a null value removes the key.</summary>
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    [Serializable]
    public partial class UpdateUserDataResult
    {
    }
}
