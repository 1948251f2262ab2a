// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetFriendsListRequest, GetFriendsListResult and FriendInfo.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetFriendsListRequest
    {
        public bool? IncludeFacebookFriends;
        public bool? IncludeSteamFriends;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    [Serializable]
    public partial class GetFriendsListResult
    {
        public List<FriendInfo> Friends;
    }

    [Serializable]
    public partial class FriendInfo
    {
        public string FriendPlayFabId;
        /// <summary>The friendship's tag ("Friend", "Pending", "Requested"); null when untagged.</summary>
        public List<string> Tags;
        public PlayerProfileModel Profile;
    }
}
