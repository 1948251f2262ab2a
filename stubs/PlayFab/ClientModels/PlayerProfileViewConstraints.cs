// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): PlayerProfileViewConstraints (which profile fields to return).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class PlayerProfileViewConstraints
    {
        public bool ShowCreated;
        public bool ShowDisplayName;
        public bool ShowLastLogin;
        public bool ShowStatistics;
    }
}
