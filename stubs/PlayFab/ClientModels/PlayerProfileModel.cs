// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): PlayerProfileModel and StatisticModel.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class PlayerProfileModel
    {
        public string PlayerId;
        public string DisplayName;
        /// <summary>Never null in a friend list's profiles.</summary>
        public List<StatisticModel> Statistics;
    }

    [Serializable]
    public partial class StatisticModel
    {
        public string Name;
        public int Value;
    }
}
