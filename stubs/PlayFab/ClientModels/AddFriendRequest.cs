// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): AddFriendRequest and AddFriendResult.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class AddFriendRequest
    {
        public string FriendUsername;
    }

    [Serializable]
    public partial class AddFriendResult
    {
    }
}
