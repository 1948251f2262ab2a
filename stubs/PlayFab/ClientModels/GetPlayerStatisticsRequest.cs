// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetPlayerStatisticsRequest, GetPlayerStatisticsResult and StatisticValue.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetPlayerStatisticsRequest
    {
    }

    [Serializable]
    public partial class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    [Serializable]
    public partial class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }
}
