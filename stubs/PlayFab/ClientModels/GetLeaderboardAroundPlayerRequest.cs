// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetLeaderboardAroundPlayerRequest, GetLeaderboardAroundPlayerResult and PlayerLeaderboardEntry.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
    }

    [Serializable]
    public partial class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    [Serializable]
    public partial class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        /// <summary>0-based rank on the whole board.</summary>
        public int Position;
    }
}
