// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): UpdatePlayerStatisticsRequest, UpdatePlayerStatisticsResult and StatisticUpdate.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    [Serializable]
    public partial class UpdatePlayerStatisticsResult
    {
    }

    [Serializable]
    public partial class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }
}
